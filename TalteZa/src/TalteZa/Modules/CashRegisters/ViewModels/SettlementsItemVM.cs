/*
 * Shows a SettlementListItemModel as a list row with three columns laid out by UILayout. The
 * explicit IEntityContainer member gives interface callers the Settlement entity, which the row
 * loads lazily, while Model here stays the row.
 */
using Allaren.API.DTO.Common;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Entities;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class SettlementsItemVM : ListItemVM, IEntityContainer<Settlement>
    {
        public SettlementListItemModel Model { get; }
        public override int Id => Model.Id;

        public override string DisplayName => Model.SettlementWith;

        Settlement IEntityContainer<Settlement>.Model => Model.Model;

        #region Kolumny

        [UIListColumn]
        [UILayout(0, 0)] 
        [UIStyle(FontProperty = nameof(BoldFont))]
        public string SettlementWith => Model.SettlementWith;

        [UIListColumn]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.End)]
        [UIDateTime(UIDateTimeType.Date)]
        public string Date => Model.Date.ToString("yyyy-MM-dd"); 

        /// <summary>
        /// The amount sits right-aligned on the second grid row across two columns. "F" uses the
        /// culture's default number of decimal digits, so 100 with EUR gives "100.00 EUR" when that
        /// default is two.
        /// </summary>
        [UIListColumn]
        [UILayout(1, ColumnSpan = 2, HorizontalOptions = LayoutOptions.End)]
        public string Amount => Model.Amount.ToString("F") + " " + Model.Currency;

        #endregion Kolumny

        public SettlementsItemVM(SettlementListItemModel model)
        {
            Model = model;
        }
    }
}
