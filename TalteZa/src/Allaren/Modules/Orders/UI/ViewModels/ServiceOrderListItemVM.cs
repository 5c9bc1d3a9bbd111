/*
 * Order list row that adds one column to OrderListItemVM: the model's Subject, captioned "Temat".
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class ServiceOrderListItemVM : OrderListItemVM
    {
        [DisplayName("Temat")]
        [UIListColumn]
        [UILayout(3, 0, ColumnSpan = 4, ColumnSizeMode = SizeMode.Auto)]
        public string Subject => Model.Subject;

        public ServiceOrderListItemVM(OrdersVM parent, OrderListItemModel model) : base(parent, model)
        {
        }
    }
}
