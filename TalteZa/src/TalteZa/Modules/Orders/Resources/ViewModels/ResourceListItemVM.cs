/*
 * Wraps a resource list-item model for display, exposing its name and, through the explicit
 * IEntityContainer implementation, the Resource entity that the model holds.
 */
using Vendo.Entities;

using TalteZa.Entities;

using TalteZa.Models.Orders;

namespace TalteZa.Modules.Orders.Resources.ViewModels {
    public class ResourceListItemVM : IEntityContainer<Resource> {
        public ResourceListItemModel Model { get; }
        Resource IEntityContainer<Resource>.Model => Model.Model;
        public string Name => Model.Name;

        public ResourceListItemVM(ResourceListItemModel model) {
            Model = model;
        }
    }
}
