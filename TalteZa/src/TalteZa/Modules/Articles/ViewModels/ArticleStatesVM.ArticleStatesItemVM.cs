/*
 * Turns one article stock row into a list entry showing the warehouse name, the real quantity and
 * the trade quantity, each with its unit code. The warehouse name is also the entry's display
 * name. Unlike the price rows, quantities use string.Format default formatting, so no fixed number
 * of decimals is applied.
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

    public class ArticleStatesItemVM : ListItemVM, IEntityContainer<ArticleState>
    {
        public ArticleStateListItemModel Model { get; }
        ArticleState IEntityContainer<ArticleState>.Model => Model.Model;
        public override int Id => Model.Id;
        public override string DisplayName => Code;
        [DisplayName("Kod")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Code => Model.WarehouseName;

        [DisplayName("Ilość rzeczywista")]
        [UIListColumn(1)]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.FillAndExpand)]
        public string QuantityRealUnit => string.Format("{0} {1}", Model.QuantityReal, Model.UnitCode);

        [DisplayName("Ilość handlowa")]
        [UIListColumn(2)]
        [UILayout(1, 1, HorizontalOptions = LayoutOptions.FillAndExpand)]
        public string QuantityTraderUnit => string.Format("{0} {1}", Model.QuantityTrader, Model.UnitCode);

        public ArticleStatesItemVM(ArticleStateListItemModel model)
        {
            Model = model;
        }
    }
}
