/*
 * Read-only wrapper that shows a DocumentOrderInformationListItemModel in a four-column grid. Row
 * 0 holds code, unit and price, row 1 holds the name across all columns, and row 2 holds the
 * adopted, completed, canceled and remaining quantities.
 */
using TalteZa.Models.Documents;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Documents.ViewModels
{
    public class DocumentOrderInformationItemVM
    {
        public DocumentOrderInformationListItemModel Model { get; }

        [UILayout(0, 0, ColumnSpan = 2)]
        public string Code => Model.Code;

        [UILayout(0, 2)]
        public string UnitCode => Model.UnitCode;

        /// <summary>
        /// The price uses default decimal formatting followed by the currency code; for example,
        /// 12.50 with EUR gives "12.50 EUR".
        /// </summary>
        [UILayout(0, 3)]
        public string Price => $"{Model.Price} {Model.CurrencyCode}";

        [UILayout(1, 0, ColumnSpan = 4)]
        public string Name => Model.Name;

        [UILayout(2, 0)]
        public decimal Adopted => Model.Adopted;

        [UILayout(2, 1)]
        [UIStyle(Color = "Success")]
        public decimal Completed => Model.Completed;

        [UILayout(2, 2)]
        [UIStyle(Color = "Danger")]
        public decimal Canceled => Model.Canceled;

        [UILayout(2, 3)]
        [UIStyle(Color = "Info")]
        public decimal Remained => Model.Remained;

        public DocumentOrderInformationItemVM(DocumentOrderInformationListItemModel model)
        {
            Model = model;
        }
    }
}
