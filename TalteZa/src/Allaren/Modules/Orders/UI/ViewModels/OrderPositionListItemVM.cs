/*
 * Wraps one OrderPositionListItemModel row for the positions list, exposing read-only columns and
 * links taken straight from the model. The position name is indented by its depth in the structure
 * numbering. Quantities show the article unit code, which is resolved through the dictionary on
 * every read. GetModel hands back the full entity through the row model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.Data.Models;
using Allaren.Modules.Production;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    /// <summary>
    /// Represents a single order position in the list view.
    /// </summary>
    public class OrderPositionListItemVM : ListItemVM<OrderPositionListItemModel>, IEntityContainer<OrderPosition>
    {
        /// <summary>
        /// Each structure level adds this many pad characters, and the pad character is a
        /// non-breaking space.
        /// </summary>
        public const int PaddingNumber = 5;
        public const char PaddingChar = '\u00A0';


        #region ListItemVM

        public override int Id
        {
            get { return Model.Id; }
        }

        /// <summary>
        /// The display name returns the indented Name, so it carries the same leading padding.
        /// </summary>
        [DisplayName("Nazwa")]
        public override string DisplayName
        {
            get { return Name; }
        }

        public string ArticleUnitCode
        {
            get
            {
                if (Model.ArticleUnitId.HasValue)
                {
                    // The unit is looked up on each read; a missing unit id or an unknown unit
                    // yields null.
                    var unit = AllarenDictionaries.GetUnit(Model.ArticleUnitId.Value);
                    return unit?.Code;
                }

                return null;
            }
        }

        #endregion

        [DisplayName("Typ")]
        public EOrderType EOrderType
        {
            get { return Model.EOrderType; }
        }

        [UIListColumn(31, Order = 0, Size = 20)]
        [UILink(LinkProperty = "OrderIdLink")]
        [DisplayName("Numer zlecenia")]
        public string OrderNumber
        {
            // Shows the full order number and links to the order through OrderIdLink.
            get { return Model.OrderNumberFull; }
        }

        /// <summary>
        /// Returns true only for the AllColumns layout, so every other layout of the owning list
        /// returns false.
        /// </summary>
        public static bool CanUseOrderNumber(IListLayoutProvider owner)
        {
            return owner.LayoutType() == ListLayoutType.AllColumns;
        }

        public object OrderIdLink
        {
            get { return EntityTypeAndId.Create<Order>(Model.OrderId); }
        }

        [UIListColumn(1, AutoSize = false, Size = 40)]
        [UILayout(0, 0, ColumnSizeMode = SizeMode.Absolute, ColumnSize = 50, RowSpan = 2, VerticalAlignment = UILayoutAlignment.Center)]
        [DisplayName("LP")]
        public string StructureOrder
        {
            get { return Model.StructureOrderNumber; }
        }

        [UIListColumn(2, AutoSize = false, Size = 120)]
        [DisplayName("Towar")]
        [UILayout(1, 1)]
        public string ArticleCode
        {
            get { return Model.ArticleCode; }
        }

        [UIListColumn(3)]
        [DisplayName("Nazwa")]
        [UILayout(0, 2, Alignment = UILayoutAlignment.Fill)]
        [UIStyle(FontProperty = "BoldFont")]
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.StructureOrderNumber))
                {
                    var count = Model.StructureOrderNumber.Count(x => x == '.');
                    // Depth is the number of dots in the structure number. For "1.2.3" there are 2
                    // dots, so the name "Frame" gets 2 × 5 = 10 non-breaking spaces in front of
                    // it. A null or empty structure number returns the name without padding.
                    return Model.Name.PadLeft(Model.Name.Length + PaddingNumber * count, PaddingChar);
                }

                return Model.Name;
            }
        }

        [UIListColumn(4, Format = "yyyy-MM-dd", Size = 80, Alignment = UIAlignment.Center, AutoSize = false)]
        [UISupportedOn(UIPlatformKind.Phone, Except = true)]
        [DisplayName("Termin")]
        public DateTime? Deadline
        {
            get { return Model.Deadline; }
        }

        [UIListColumn(4, Size = 80, Hidden = false)]
        [UINumeric(UnitProperty = nameof(ArticleUnitCode))]
        [DisplayName("Ilość wykonana")]
        public decimal? QuantityMade
        {
            get { return Model.QuantityMade; }
        }

        [UIListColumn(5, Size = 80)]
        [UINumeric(UnitProperty = nameof(ArticleUnitCode))]
        [DisplayName("Ilość")]
        public decimal? Quantity
        {
            get { return Model.Quantity; }
        }

        [UIListColumn(6, Size = 80, Hidden = true)]
        [UINumeric(UnitProperty = nameof(ArticleUnitCode))]
        [DisplayName("Ilość na KKW")]
        public decimal? PICQuantity
        {
            get { return Model.PICQuantity; }
        }


        #region Construct

        public OrderPositionListItemVM(OrderPositionListItemModel model)
        {
            this.Model = model;
        }

        /// <summary>
        /// Delegates to the row model, which produces the full OrderPosition entity asynchronously.
        /// </summary>
        public Task<OrderPosition> GetModel()
        {
            return Model.GetModel();
        }
        #endregion
    }
}
