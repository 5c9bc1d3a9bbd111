/*
 * Wraps one ArticleListItemModel as a list row and turns its fields into display strings. The
 * abstract base holds the model and derives Id and DisplayName from it; it also exposes the inner
 * Article through IEntityContainer<Article>. Three concrete row types read the same model and
 * differ only in which fields they show and in their attribute arguments. Quantities are joined
 * with the unit code, and prices are formatted with "F" and the currency code. Each string getter
 * returns null when its nullable source value is null. All values are computed on every read, with
 * no cached state.
 */
using System.ComponentModel;
using Vendo.Entities;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models.Articles;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Articles.ViewModels
{
    public abstract class ArticlesItemBaseVM : ListItemVM, IEntityContainer<Article>
    {
        public ArticleListItemModel Model { get; }
        /// <summary>
        /// Explicit interface member: callers that see the row as IEntityContainer&lt;Article&gt;
        /// get the Article inside the list model, while the public Model property keeps the
        /// list-model type.
        /// </summary>
        Article IEntityContainer<Article>.Model => Model.Model;

        public override int Id => Model.Id;

        /// <summary>
        /// The article code serves as the display name, and is also the value shown by Code in
        /// ArticlesItemVM.
        /// </summary>
        public override string DisplayName => Model.Code;

        public ArticlesItemBaseVM(ArticleListItemModel model)
        {
            Model = model;
        }
    }

    public class ArticlesItemVM : ArticlesItemBaseVM
    {
        [DisplayName("Kod")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Code => Model.Code;

        [DisplayName("Ilość")]
        [UIListColumn(2)]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string QuantityUnit
        {
            get
            {
                // A missing quantity gives null rather than a string made of a space and the unit
                // code alone.
                if (Model.Quantity == null)
                {
                    return null;
                }
                // The quantity uses its default formatting in the current culture, e.g. Quantity 5
                // with UnitCode "kg" gives "5 kg".
                return string.Format("{0} {1}", Model.Quantity, Model.UnitCode);
            }
        }

        [DisplayName("Nazwa")]
        [UIListColumn(1)]
        [UILayout(1, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string Name => Model.Name;

        [DisplayName("Ean")]
        [UIListColumn(4)]
        [UILayout(2, 0)]
        [UIStyle(Color = "@secondary-text")]
        public string EAN => Model.EAN;

        [DisplayName("Cena")]
        [UIListColumn(3)]
        [UILayout(2, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string PriceCurrency
        {
            get
            {
                // The setting is read on every get, so this single column can show either the net
                // or the gross price. A changed setting applies the next time the property is
                // read.
                if (SettingsManager.Current.ArticlesListGrossPrice == false)
                {
                    if (Model.NetPrice == null)
                    {
                        return null;
                    }
                    // "F" gives fixed-point text with the culture's default number of decimals,
                    // e.g. 12.5 with currency "EUR" gives "12.50 EUR" in a two-decimal culture.
                    return string.Format("{0:F} {1}", Model.NetPrice.Value, Model.CurrencyCode);
                }
                else
                {
                    if (Model.GrossPrice == null)
                    {
                        return null;
                    }
                    return string.Format("{0:F} {1}", Model.GrossPrice.Value, Model.CurrencyCode);
                }
            }
        }

        public ArticlesItemVM(ArticleListItemModel model) : base(model)
        {
        }
    }

    /// <summary>
    /// Row used when the list has a document or client context: unlike ArticlesItemVM, it shows
    /// both prices whatever the gross-price setting says.
    /// </summary>
    public class ArticlesItemWithPricesVM : ArticlesItemBaseVM
    {
        public ArticlesItemWithPricesVM(ArticleListItemModel model) : base(model)
        {
        }

        [UILayout(0, 0, ColumnSpan = 2)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Name => Model.Name;

        [UILayout(1, 0)]
        [UIStyle(Color = "@secondary-text")]
        public string Code => Model.Code;

        [UILayout(1, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string NetPriceCurrency
        {
            get
            {
                if (Model.NetPrice == null)
                {
                    return null;
                }
                // Same formatting as the net branch of ArticlesItemVM.PriceCurrency, but without
                // the setting check.
                return string.Format("{0:F} {1}", Model.NetPrice.Value, Model.CurrencyCode);
            }
        }

        [UILayout(2, 0)]
        [UIStyle(Color = "@secondary-text")]
        public string QuantityUnit
        {
            get
            {
                if (Model.Quantity == null)
                {
                    return null;
                }
                return string.Format("{0} {1}", Model.Quantity, Model.UnitCode);
            }
        }

        [UILayout(2, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string GrossPriceCurrency
        {
            get
            {
                if (Model.GrossPrice == null)
                {
                    return null;
                }
                return string.Format("{0:F} {1}", Model.GrossPrice.Value, Model.CurrencyCode);
            }
        }

        [UILayout(3, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string EAN => Model.EAN;
    }

    /// <summary>
    /// Same as ArticlesItemWithPricesVM minus EAN, plus a second quantity for the destination
    /// warehouse.
    /// </summary>
    public class ArticlesItemWithPricesTwoWarehousesVM : ArticlesItemBaseVM
    {
        public ArticlesItemWithPricesTwoWarehousesVM(ArticleListItemModel model) : base(model)
        {
        }

        [UILayout(0, 0, ColumnSpan = 2)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Name => Model.Name;

        [UILayout(1, 0)]
        [UIStyle(Color = "@secondary-text")]
        public string Code => Model.Code;

        [UILayout(1, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string NetPriceCurrency
        {
            get
            {
                if (Model.NetPrice == null)
                {
                    return null;
                }
                return string.Format("{0:F} {1}", Model.NetPrice.Value, Model.CurrencyCode);
            }
        }

        [UILayout(2, 0)]
        [UIStyle(Color = "@secondary-text")]
        public string QuantityUnit
        {
            get
            {
                if (Model.Quantity == null)
                {
                    return null;
                }
                return string.Format("{0} {1}", Model.Quantity, Model.UnitCode);
            }
        }

        [UILayout(2, 1, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(Color = "@secondary-text")]
        public string GrossPriceCurrency
        {
            get
            {
                if (Model.GrossPrice == null)
                {
                    return null;
                }
                return string.Format("{0:F} {1}", Model.GrossPrice.Value, Model.CurrencyCode);
            }
        }

        [UILayout(3, 0, ColumnSpan = 2)]
        [UIStyle(Color = "@secondary-text")]
        public string Quantity2Unit
        {
            get
            {
                // Null destination quantity gives null, matching the other quantity getters.
                if (Model.QuantityDestination == null)
                {
                    return null;
                }
                // Destination quantity reuses the same UnitCode as the first quantity; the model
                // carries no separate unit for it.
                return string.Format("{0} {1}", Model.QuantityDestination, Model.UnitCode);
            }
        }
    }
}
