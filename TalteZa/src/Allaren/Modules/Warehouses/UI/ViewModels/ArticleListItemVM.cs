/*
 * Defines article list rows over an ArticleListItemModel: a base row that exposes the model's id
 * and code and loads the full Article entity on request, and a concrete row whose attributes place
 * each model value in a desktop list column or a mobile layout cell. Several values appear twice,
 * once as text for mobile and once as a typed column hidden on mobile, and the mobile price
 * follows the net/gross setting.
 */
using FenraNix.UI;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Data.Settings;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Warehouses.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    public abstract class ArticleListItemBaseVM : ListItemVM<ArticleListItemModel>, IEntityContainer<Article>
    {
        public override int Id => Model.Id;


        [DisplayName("Nazwa")]
        public override string DisplayName => Model.Code;

        public ArticleListItemBaseVM(ArticleListItemModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Delegates to the model, so the entity is loaded there; the row itself keeps no entity.
        /// </summary>
        public System.Threading.Tasks.Task<Article?> GetModel()
        {
            return Model.GetModel();
        }
    }

    [UIStyle(Color = "@secondary-text")]
    public class ArticleListItemVM : ArticleListItemBaseVM
    {
        public string UnitCode => Model.UnitCode;

        public string CurrencyCode => Model.CurrencyCode;

        [DisplayName("Kod")]
        [UIListColumn(0, AutoSize = false, Size = 100)]
        [UILayout(0 ,0 )]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        [UILink(LinkProperty = nameof(ArticleLink))]
        public override string Code => Model.Code;
        
        /// <summary>
        /// Target of the Code column's link: a type-and-id pair for Article built from the model
        /// id.
        /// </summary>
        public object ArticleLink => EntityTypeAndId.Create<Article>(Model.Id);

        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        [UIStyle(Color= "@secondary-text")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string QuantityUnitMobile => Model.Quantity != null ? $"{Model.Quantity} {Model.UnitCode}" : null;

        [DisplayName("Ilość")]
        [UIListColumn(2, Alignment = UIAlignment.Far, AutoSize = false, Size = 100)]
        [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = "UnitDecimalPlaces")]
        public decimal? Quantity => Model.Quantity;

        [DisplayName("Nazwa")]
        [UIListColumn(1)]
        [UILayout(1, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string Name => Model.Name;

        [UILayout(2, 0)]
        [UIStyle(Color = "@secondary-text")]
        public string EAN => Model.EAN;

        [UILayout(2, 1, Alignment = UILayoutAlignment.Right)]
        [UIStyle(Color = "@secondary-text")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string PriceCurrencyMobile => GetPriceWithCurrencyMobile();

        public ArticleListItemVM(ArticleListItemModel model) : base(model)
        {
        }

        [UIListColumn(7, AutoSize = false, Size = 100)]
        [DisplayName("j.m.")]
        public string Unit => Model.UnitCode;

        /// <summary>
        /// Picks the net or gross price from the current settings, read on every call, then adds
        /// the currency code; e.g. gross 12.5 with EUR gives "12.50 EUR" under a two-decimal
        /// culture, and a missing price gives null.
        /// </summary>
        public string GetPriceWithCurrencyMobile()
        {
            decimal? price = null;
            if (!VendoSettingsManager.Current.ArticlesListGrossPrice)
                price = Model.NetPrice;
            else
                price = Model.GrossPrice;

            return price == null ? null : string.Format("{0:F} {1}", price.Value, Model.CurrencyCode);
        }
    }
}
