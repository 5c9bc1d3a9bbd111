/*
 * Edits one TechnologyWorkstation and binds its operation id through a lookup whose options are
 * the operations of a parent Technology. SetInitializationParameters must run first to store that
 * technology, because InitializeAsync reads its Id to query ITechnologyOperationRepository. The
 * rows are loaded, wrapped as TechnologyOperationItemDisplayVM and kept as OperationList, which
 * the lookup reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Workstations.Data.Entities;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationWorkstationVM : LogicEntityElementVM<TechnologyWorkstation>, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        private Technology _model;

        [UILayout(19)]
        [VendoUILookup("TechnologyOperationsForTechnology")]
        public int? TechnologyOperationId
        {
            get { return this.Model.OperacjaID; }
            // Writes go through SetValue with the property name plus a getter and setter on
            // Model.OperacjaID, not by assigning the field directly.
            set { this.SetValue(nameof(TechnologyOperationId), () => this.Model.OperacjaID, v => this.Model.OperacjaID = v, value); }
        }

        [UILayout(28)]
        public int? Workstation { get; set; }

        /// <summary>
        /// Builds a new lookup on every read, and its delegate reads OperationList only when
        /// invoked; OperationList stays null until InitializeAsync finishes.
        /// </summary>
        public IItemLookup TechnologyOperationsForTechnology => VendoUILookup.Create(() => OperationList, false);
        public IList<TechnologyOperationItemDisplayVM> OperationList { get; private set; }

        // METHODS

        public async Task InitializeAsync()
        {
            var list = new ReportSource<TechnologyOperationListItem, TechnologyOperationItemDisplayVM>(
                _ => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>().GetList(this._model.Id ?? 0)),
                x => new TechnologyOperationItemDisplayVM(x), 100);

            await list.LoadAllAsync(false);

            OperationList = list;
        }

        public async Task SetInitializationParameters(Technology model)
        {
            VendoGuard.ArgumentNotNull(model, nameof(model));

            // Without this call _model stays null and InitializeAsync throws when it reads
            // _model.Id.
            this._model = model;
        }

        public bool ParametersInitializationDone => true;
    }
}
