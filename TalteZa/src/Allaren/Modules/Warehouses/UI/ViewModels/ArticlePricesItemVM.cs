/*
 * Row of an article's price list, one per price group, wrapping an ArticlePriceListItemModel and
 * showing the group name with net and gross prices in list columns and a two-row layout. The full
 * ArticlePrice entity is loaded on demand through the model.
 */
using FenraNix.UI;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Warehouses.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    public class ArticlePricesItemVM : ListItemVM, IEntityContainer<ArticlePrice>
    {
        public ArticlePriceListItemModel Model { get; }
        public override int Id => Model.Id;


        [DisplayName("Nazwa")]
        public override string DisplayName => Code;


        [DisplayName("Grupa")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        public override string Code => Model.GroupName;


        /// <summary>
        /// Formats with "0.00" plus the currency code, so 7 becomes "7.00" followed by the code;
        /// the decimal separator follows the current culture.
        /// </summary>
        [DisplayName("Cena netto")]
        [UIListColumn(1, Alignment = UIAlignment.Far)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        public string NetPriceCurrency => Model.NetPrice.ToString("0.00") + " " + Model.CurrencyCode;


        [DisplayName("Cena brutto")]
        [UIListColumn(2, Alignment = UIAlignment.Far)]
        [UILayout(1, 1, Alignment = UILayoutAlignment.Right)]
        public string GrossPriceCurrency => Model.GrossPrice.ToString("0.00") + " " + Model.CurrencyCode;


        public ArticlePricesItemVM(ArticlePriceListItemModel model)
        {
            Model = model;
        }

        public Task<ArticlePrice> GetModel()
        {
            return Model.GetModel();
        }
    }
}
