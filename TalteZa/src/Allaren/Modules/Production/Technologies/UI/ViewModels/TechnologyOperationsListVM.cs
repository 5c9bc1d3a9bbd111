/*
 * Lists the operations of one technology. SetInitializationParameters must run exactly once, and
 * before InitializeAsync, because it fixes the technology whose Id the report source queries.
 * Pressing Enter opens the focused operation's full entity and then refreshes the list.
 */
using Allaren.Collections.ObjectModel;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.Controllers;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using Allaren.UI.EntityUI;
using System.Threading.Tasks;
using Allaren.Data;
using System;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Utils;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyOperationsController))]
    public class TechnologyOperationsListVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        /// <summary>
        /// The provider is called once in SetInitializationParameters, so this is a snapshot. Later
        /// changes to what the provider returns are not seen.
        /// </summary>
        private Technology _model;
        private bool _paramSet = false;

        public object Context { get; set; }

        public TechnologyOperationsListVM() : base(true)
        {
        }

        public async Task InitializeAsync()
        {
            this.IsMultipleSelectMode = true;
           this.Items = new ReportSource<TechnologyOperationListItem, TechnologyOperationListItemVM>(
                async s => VendoUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>().GetList(_model.Id.GetValueOrDefault()), x =>
                new TechnologyOperationListItemVM(x), 100);

            // The focused row's model turns itself into the operation entity. The list refreshes
            // after the entity view has been shown.
            this.EnterAction = async () =>
            {
                await VendoEntityUIManager.ShowAsync(await (this.FocusedItem as TechnologyOperationListItemVM).Model.GetModel());
                this.TryRefresh(true);
            };
        }

        public override bool SupportFilter => false;

        public async Task SetInitializationParameters(object context, Func<Technology> modelProvider)
        {
            // A second call throws, so the technology and context can only be set once.
            if (_paramSet)
                throw new InvalidOperationException("param already set");

            VendoGuard.ArgumentNotNull(modelProvider, nameof(modelProvider));
            // A null provider is rejected before it is called. The technology is then read once.
            _model = modelProvider();

            _paramSet = true;
            this.Context = context;
            CustomSupportSearchFilter = false;
        }

        public bool ParametersInitializationDone => _paramSet;

    }
}
