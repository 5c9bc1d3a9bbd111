/*
 * Presents one article of a list as display strings read from its model. The attributes place each
 * value in a grid cell (row, column) for the layout and in a numbered column for the list view.
 * Prices are paired with the currency code and quantities with the unit code, and a missing value
 * gives null rather than a half-filled text.
 */
using FenraNix.UI;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Warehouses.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    public class ArticleListItemWithPricesTwoWarehousesVM : ArticleListItemBaseVM
    {
        public ArticleListItemWithPricesTwoWarehousesVM(ArticleListItemModel model) : base(model)
        {
        }

        [UILayout(0, 0, ColumnSpan = 2)]
        [UIListColumn(1)]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        [DisplayName("Nazwa")]
        public string Name => Model.Name;

        [UILayout(1,0)]
        [UIListColumn(0, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Kod")]
        public override string Code => Model.Code;

        /// <summary>
        /// The "F" format takes its decimal count and separator from the current culture: a net
        /// price of 12.5 with code PLN reads "12.50 PLN" in a culture with two decimals and a
        /// point.
        /// </summary>
        [UILayout(1, 1, Alignment = UILayoutAlignment.Right)]
        [UIListColumn(4, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Waluta netto")]
        public string NetPriceCurrency => !Model.NetPrice.HasValue ? null : $"{Model.NetPrice.Value:F} {Model.CurrencyCode}";

        [UILayout(2, 0)]
        [UIStyle(Color = "@secondary-text")]
        [UIListColumn(2, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [DisplayName("Ilość")]
        public string QuantityUnit => Model.Quantity != null ? $"{Model.Quantity} {Model.UnitCode}" : null;

        [UILayout(2, 1, Alignment = UILayoutAlignment.Right)]
        [UIListColumn(5, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        public string GrossPriceCurrency => !Model.GrossPrice.HasValue ? null : $"{Model.GrossPrice.Value:F} {Model.CurrencyCode}";

        /// <summary>
        /// This property has no UIListColumn, so the value shows in the layout only and not among
        /// the list's columns; it is null while QuantityDestination is null.
        /// </summary>
        [UILayout(3, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Jednostka alternatywna")]
        public string Quantity2Unit => Model.QuantityDestination == null ? null : $"{Model.QuantityDestination} {Model.UnitCode}";
    }
}
