/*
 * Order list row that adds no members to OrderListItemVM and only forwards its constructor.
 */
namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class ProjectOrderListItemVM : OrderListItemVM
    {
        public ProjectOrderListItemVM(OrdersVM parent, OrderListItemModel model) : base(parent, model)
        {
        }
    }
}
