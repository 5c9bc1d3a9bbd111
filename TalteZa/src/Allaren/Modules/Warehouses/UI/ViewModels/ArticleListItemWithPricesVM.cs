/*
 * Article list row that shows net and gross prices as ready-formatted text next to name, code and
 * quantity. The price strings are built by Initialize, which the constructor calls, so they hold
 * the model's prices as of that call, while name, code and quantity are read from the model on
 * each access.
 */
using FenraNix.UI;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Warehouses.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    public class ArticleListItemWithPricesVM : ArticleListItemBaseVM
    {
        public ArticleListItemWithPricesVM(ArticleListItemModel model) : base(model)
        {
            Initialize();
        }

        [UILayout(0, 0, ColumnSpan = 2)]
        [UIListColumn(1)]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        [DisplayName("Nazwa")]
        public string Name => Model.Name;

        [UILayout(1, 0)]
        [UIListColumn(0, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Kod")]
        public string Code => Model.Code;

        [UILayout(1, 1, Alignment = UILayoutAlignment.Right)]
        [UIListColumn(3, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Cena netto")]
        public string NetPrice { get; private set; }

        [UILayout(2, 0)]
        [UIListColumn(2, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Ilość")]
        public string Quantity => Model.Quantity != null ? $"{Model.Quantity} {Model.UnitCode}" : null;
        
        [UILayout(2, 1, Alignment = UILayoutAlignment.Right)]
        [UIListColumn(4, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [UIStyle(Color = "@secondary-text")]
        [DisplayName("Cena brutto")]
        public string GrossPrice { get; private set; }

        /// <summary>
        /// Formats each price with "{0:F}" and the currency code, e.g. 9.9 and EUR become "9.90
        /// EUR" under a culture with two default decimals; a null price stays null. Calling it
        /// again rebuilds both strings from the model.
        /// </summary>
        public void Initialize()
        {
            NetPrice = Model.NetPrice != null ? string.Format("{0:F} {1}", Model.NetPrice.Value, Model.CurrencyCode) : null;
            GrossPrice = Model.GrossPrice != null ? string.Format("{0:F} {1}", Model.GrossPrice.Value, Model.CurrencyCode) : null;
        }
    }
}
