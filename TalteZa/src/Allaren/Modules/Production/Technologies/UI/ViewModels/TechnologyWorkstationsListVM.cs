/*
 * Lists the workstations attached to one technology. SetInitializationParameters stores the
 * Technology and marks parameters as set. InitializeAsync then turns off the custom search filter
 * and assigns Items a ReportSource that asks IWorkstationRepository for that technology's
 * workstations and wraps each row in a WorkstationListItemVM. The layout is always all columns.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Workstations.Data;
using Allaren.Modules.Production.Workstations.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.UI.Windows.Filters;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyWorkstationsListController))]
    public class TechnologyWorkstationsListVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters, IListLayoutProvider
    {
        public TechnologyWorkstationsListVM()
            : base(true)
        {
        }

        public Technology Model { get; set; }
        /// <summary>
        /// Returns the string "LayoutType", the name of the interface method, as the layout key.
        /// </summary>
        public override string ListLayoutKey => nameof(IListLayoutProvider.LayoutType);

        public Task InitializeAsync()
        {
            this.CustomSupportSearchFilter = false;
            // Built once and captured by the fetch delegate, so every fetch reuses the same
            // arguments, and a technology with no Id asks for 0. Model must already be set, or
            // reading Model.Id throws.
            var listArgs = new WorkstationListArgs(this.Model.Id ?? 0, null);
            this.Items = new ReportSource<TechnologyWorkstationListItem, WorkstationListItemVM>(
                t => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IWorkstationRepository>().List(listArgs)),
                s => new WorkstationListItemVM(s), 100);
            return Task.CompletedTask;
        }

        public bool ParametersInitializationDone { get; private set; }
        public ListLayoutType LayoutType() => ListLayoutType.AllColumns;

        public Task SetInitializationParameters(Technology model)
        {
            this.Model = model;
            this.ParametersInitializationDone = true;
            return Task.CompletedTask;
        }

        public override string ToString()
        {
            return "Stanowiska"._Translate();
        }
    }
}
