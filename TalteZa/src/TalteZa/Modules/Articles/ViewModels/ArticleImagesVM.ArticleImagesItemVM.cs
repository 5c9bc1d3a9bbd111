/*
 * Turns one article price row into a list entry with three columns: price group, net price and
 * gross price, each price followed by its currency code. Every property reads the wrapped model
 * each time it is read. The group name is used both as the bold first column and as the entry's
 * display name.
 */
namespace TalteZa.Modules.Articles.ViewModels
{
    using System.ComponentModel;

    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;

    using Vendo.Entities;
    using Allaren.UI.ViewModels;
    using TalteZa.Entities;
    using TalteZa.Models.Articles;

    public class ArticlePricesItemVM : ListItemVM, IEntityContainer<ArticlePrice>
    {
        public ArticlePriceListItemModel Model { get; }
        /// <summary>
        /// Explicit implementation, so code that works through the IEntityContainer interface gets
        /// the underlying ArticlePrice entity rather than the list-row model.
        /// </summary>
        ArticlePrice IEntityContainer<ArticlePrice>.Model => Model.Model;
        public override int Id => Model.Id;
        public override string DisplayName => Code;

        [DisplayName("Grupa")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Code =>
            Model.GroupName;

        /// <summary>
        /// "F" is fixed-point using the current culture's decimal digits, so 12.5 with code "EUR"
        /// shows as "12.50 EUR" where that setting is two with a period separator.
        /// </summary>
        [DisplayName("Cena netto")]
        [UIListColumn(1)]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.FillAndExpand)]
        public string NetPriceCurrency =>
            Model.NetPrice.ToString("F") + " " + Model.CurrencyCode;


        [DisplayName("Cena brutto")]
        [UIListColumn(2)]
        [UILayout(1, 1, HorizontalOptions = LayoutOptions.FillAndExpand)]
        public string GrossPriceCurrency =>
            Model.GrossPrice.ToString("F") + " " + Model.CurrencyCode;

        public ArticlePricesItemVM(ArticlePriceListItemModel model)
        {
            Model = model;
        }
    }
}
