/*
 * Wraps a PICOperationItemModel as a list row. It exposes the model's Lp, name, card number and
 * quantity as layout and list columns, and each value is read from the model whenever it is
 * accessed.
 */
using FenraNix.UI.Annotations;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class PICOperationItemVM : ListItemVM<PICOperationItemModel>
    {
        public PICOperationItemVM(PICOperationItemModel model) : base(model)
        {
        }

        /// <summary>
        /// Row identity is the model's Id.
        /// </summary>
        public override int Id => Model.Id;

        [UILayout, UIListColumn]
        public int? Lp => Model.Lp;

        /// <summary>
        /// The row's display name is the operation's Name.
        /// </summary>
        [UILayout, UIListColumn]
        public override string DisplayName => Model.Name;

        [UILayout, UIListColumn]
        public string CardNumber => Model.CardNumber;

        [UILayout, UIListColumn]
        public decimal? Quantity => Model.Quantity;
    }
}
