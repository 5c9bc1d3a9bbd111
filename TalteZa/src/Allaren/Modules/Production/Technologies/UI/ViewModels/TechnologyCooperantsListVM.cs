/*
 * Lists the cooperants of one technology in a multi-select grid whose rows come from the cooperant
 * repository by technology id. SetInitializationParameters stores the technology, and the report
 * source built in InitializeAsync reads it on every load, so the technology must be set before the
 * first load.
 */
using Allaren.UI.ViewModels;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.HumanResources.Data.Entities;
using Allaren.Modules.HumanResources.UI.Controllers;
using Allaren.Modules.HumanResources.UI.Lookups;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI;
using Allaren.UI.Attributes.Structure;
using Allaren.UI.Controllers;
using Allaren.UI.Lookups;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
	[UIController( typeof( TechnologyCooperantListController ) )]
    public class TechnologyCooperantsListVM : Allaren.UI.ViewModels.ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {

        #region Properties

        private Technology _model { get; set; }
         /// <summary>
         /// Returns the string "LayoutType", which names the method below; that method always
         /// selects all columns.
         /// </summary>
         public override string ListLayoutKey => nameof(LayoutType);

        #endregion

        public TechnologyCooperantsListVM() : base(true)
        {
        }

        public async Task InitializeAsync()
        {
            CustomSupportSearchFilter = false;
            IsMultipleSelectMode = true;

            // A technology without an id queries with 0, and the synchronous GetList result is
            // wrapped with Task.FromResult.
            Items = new ReportSource<TechnologyOperationCooperant, CooperantItemVM>(
                s => Task.FromResult( VendoUnitOfWork.Instance.GetRepository<ITechnologyCooperantRepository>().GetList( _model.Id.GetValueOrDefault() )), x => new CooperantItemVM(x));
        }

        public bool ParametersInitializationDone { get; private set; }

        /// <summary>
        /// There is no guard here, so a later call replaces the technology that later loads use.
        /// </summary>
        public async Task SetInitializationParameters( Technology model)
        {
	        _model = model;

	        ParametersInitializationDone = true;
        }

		public override string ToString()
        {
            return FX._T("Kooperanci");
        }

        public ListLayoutType LayoutType()
	    {
		    return ListLayoutType.AllColumns;
	    }
    }
}
