/*
 * Row of an article's stock states, keyed by warehouse, showing real and trade quantities with the
 * unit, each as a desktop column and stacked on the right of the layout; the ArticleState entity
 * loads through the model on request.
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

    #region Statystyki stanow

    public class ArticleStatesItemVM : ListItemVM, IEntityContainer<ArticleState>
    {
        public ArticleStateListItemModel Model { get; }
        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        public override string DisplayName => Code;

        [DisplayName("Kod")]
        [UIListColumn(0)]
        [UILayout(0 ,0 )]
        [UIStyle(FontProperty = nameof(UIFont.BoldFont))]
        public override string Code => Model.WarehouseName;

        [DisplayName("Ilość rzeczywista")]
        [UIListColumn(1, Alignment = UIAlignment.Far)]
        [UILayout(0, 1, Alignment = UILayoutAlignment.Right)]
        public string QuantityRealUnit => Model.QuantityReal + " " + Model.UnitCode;

        [DisplayName("Ilość handlowa")]
        [UIListColumn(2, Alignment = UIAlignment.Far)]
        [UILayout(1, 1, Alignment = UILayoutAlignment.Right)]
        public string QuantityTraderUnit => Model.QuantityTrader + " " + Model.UnitCode;

        public ArticleStatesItemVM(ArticleStateListItemModel model)
        {
            Model = model;
        }

        public Task<ArticleState> GetModel()
        {
            return Model.GetModel();
        }
    }

    #endregion
}
