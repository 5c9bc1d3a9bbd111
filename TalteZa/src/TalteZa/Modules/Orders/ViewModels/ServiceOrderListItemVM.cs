/*
 * Service order row: the shared order row plus a subject column at column 3 of row 0, four columns
 * wide and sized to its content.
 */
using System.ComponentModel;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using TalteZa.Models.CRM;

namespace TalteZa.Modules.Orders.ViewModels {
    public class ServiceOrderListItemVM : OrderListItemVM {

        [DisplayName("Temat")]
        [UIListColumn]
        [UILayout(3, 0, ColumnSpan = 4, ColumnSizeMode = SizeMode.Auto)]
        public string Subject => Model.Subject;

        public ServiceOrderListItemVM(OrderListItemModel model) : base(model) {
        }
    }
}
