/*
 * Lists workstations for a technology operation. SetInitializationParameters must run first,
 * because it stores the delegate that InitializeAsync and Context call. InitializeAsync builds the
 * workstation list arguments from the operation and attaches a report source over the workstation
 * repository. It then loads the operation's technology.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Collections.ObjectModel;
using Vendo.Common.Lists;
using Allaren.Modules.Production.Technologies.UI.Controllers;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Modules.Production.Workstations.Data;
using Allaren.Data;
using System.Threading.Tasks;
using Allaren.Modules.Production.Workstations.Data.Entities;
using System;
using Allaren.Framework;
using System.Collections.Generic;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Workstations.Data.Repositories;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyOperationWorkstationListController))]
    public class TechnologyOperationWorkstationListVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        /// <summary>
        /// This holds a provider, not an entity, so every read goes to the current operation. Until
        /// SetInitializationParameters stores it, the field is null and Context throws.
        /// </summary>
        private Func<TechnologyOperation> _model;

        public TechnologyOperation Context => _model();

        public Technology Technology { get; set; }

        public TechnologyOperationWorkstationListVM() : base(true)
        {
        }

        public async Task InitializeAsync()
        {
            this.IsMultipleSelectMode = true; 
            this.CustomSupportSearchFilter = false;

            // The value passed on to the list arguments is the operation's TechnologyOperationId.
            var workstationID = _model().TechnologyOperationId;

            var args = new WorkstationListArgs(null, workstationID);
            // The arguments object is built once, and the search filter is copied in at this
            // point. Every later read by the report source reuses this same object.
            args.SearchFilter = this.SearchFilter;


            this.Items = new ReportSource<TechnologyWorkstationListItem, WorkstationListItemVM>(
                async s => VendoUnitOfWork.Instance.GetRepository<IWorkstationRepository>().List(args), x =>
                new WorkstationListItemVM(x), 100);

            // The technology is loaded after Items is assigned, using the TechnologiaID from the
            // provider's current operation.
            Technology = await VendoUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Get(_model().TechnologiaID);

        }


        public bool ParametersInitializationDone => true;

        /// <summary>
        /// This only stores the provider and completes at once. Nothing guards against a second
        /// call, which replaces the provider.
        /// </summary>
        public Task SetInitializationParameters(Func<TechnologyOperation> modelProvider)
        {
            _model = modelProvider;
            return Task.CompletedTask;
        }
    }
}
