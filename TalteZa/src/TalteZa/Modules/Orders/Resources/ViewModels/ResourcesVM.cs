/*
 * Defines the resource list screen, tied by attribute to ResourcesController. Its items are loaded
 * from the resource repository and each model is wrapped in a ResourceListItemVM.
 */
using TalteZa.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using Allaren.UI.ViewModels;
using TalteZa.Data;
using Allaren.Collections.ObjectModel;
using TalteZa.Entities;

using TalteZa.Models.Orders;

using TalteZa.UI;

using TalteZa.Modules.Orders.Resources.Controllers;

namespace TalteZa.Modules.Orders.Resources.ViewModels {
    [UIController(typeof(ResourcesController))]
    public  class ResourcesVM : ListVM {
        public ResourcesVM() : base(true) {
            // The loader lambda ignores its argument and always asks the shared UnitOfWork
            // instance's resource repository for the full list.
            Items = new ReportSource<ResourceListItemModel, ResourceListItemVM>(x => UnitOfWork.Instance.ResourceRepository.GetList(), x => new ResourceListItemVM(x));
        }
        public override string ToString() => "Zasoby";
    }
}
