/*
 * Turns a ProductInspectionCardItemModel into a row of the inspection card list. Each property
 * forwards one field of Model, and the attributes choose its column, width and alignment. The
 * start and end dates are declared Hidden = true, while the quantity and work-hour columns are
 * declared visible. The order number column links to the order through OrderIdLink. GetModel hands
 * the loading of the full ProductInspectionCard entity to the row model.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class ProductInspectionCardItemVM : ListItemVM, IEntityContainer<ProductInspectionCard>
    {
        public ProductInspectionCardItemModel Model { get; }

        public override int Id => Model.Id;

        /// <summary>
        /// The row title and the Name column both show Model.Name.
        /// </summary>
        [DisplayName("Nazwa")]
        public override string DisplayName => Name;

        [DisplayName("Zlecenie Nr")]
        [UIListColumn(0, 0, 0 + 26, Size = 80)]
        [UIAlignment(UIAlignment.Center)]
        [UILink(LinkProperty = nameof(OrderIdLink))]
        public string OrderNumber => Model.OrderNumber;

        [DisplayName("Numer KKW")]
        [UIListColumn(0, 0, 0 + 34, Size = 80)]
        [UIAlignment(UIAlignment.Center)]
        public string Number => Model.Number;

        /// <summary>
        /// Built from Model.OrderId and used as the UILink target of OrderNumber.
        /// </summary>
        public object OrderIdLink => EntityTypeAndId.Create<Order>(Model.OrderId);

        [DisplayName("Kod")]
        [UILayout(0, 0)]
        [UIListColumn(0, 0, 0 + 42, Size = 80)]
        [UIAlignment(UIAlignment.Center)]
        public string Code => Model.Code;

        [DisplayName("Nazwa")]
        [UILayout(0, 1)]
        [UIListColumn(0, 1, true, 0 + 53, Alignment = UIAlignment.Default)]
        public string Name => Model.Name;
        /// <summary>
        /// Name is the only column given font and colour companions. Both return constants, so
        /// every row shows its name in bold with UIColors.Danger.
        /// </summary>
        public UIFont NameFont => UIFont.Bold;
        public UIColor NameColor => UIColors.Danger;

        [DisplayName("Data rozpoczęcia")]
        [UILayout(1, 0)]
        [UIListColumn(1, 0, 0 + 60, Hidden = true, Size = 80)]
        [UIDateTime(UIDateTimeType.DateTime)]
        [UIAlignment(UIAlignment.Center)]
        public DateTime? Start => Model.Start;

        /// <summary>
        /// Unlike Start, End has no UILayout attribute.
        /// </summary>
        [DisplayName("Data zakończenia")]
        [UIListColumn(0 + 66, Hidden = true, Size = 80)]
        [UIDateTime(UIDateTimeType.DateTime)]
        [UIAlignment(UIAlignment.Center)]
        public DateTime? End => Model.End;

        [DisplayName("Ilość")]
        [UIListColumn(0 + 72, Hidden = false, Size = 50)]
        [UIAlignment(UIAlignment.Center)]
        public decimal? Quantity => Model.Quantity;

        [DisplayName("Ilość przyjęta")]
        [UIListColumn(0 + 77, Hidden = false, Size = 50)]
        [UIAlignment(UIAlignment.Center)]
        public decimal? QuantityReceived => Model.QuantityReceived;

        /// <summary>
        /// The RBH and MH columns come in pairs: the norm first, then the completed value. Each is
        /// read from the row model without any calculation here.
        /// </summary>
        [DisplayName("Norma RBH")]
        [UIListColumn(0 + 82, Hidden = false, Size = 60)]
        [UIAlignment(UIAlignment.Center)]
        public decimal? StandardWH => Model.StandardWH;

        [DisplayName("RBH wyk.")]
        [UIListColumn(0 + 87, Hidden = false, Size = 60)]
        [UIAlignment(UIAlignment.Center)]
        public decimal? StandardWHDone => Model.StandardWHDone;

        [DisplayName("Norma MH")]
        [UIListColumn(0 + 92, Hidden = false, Size = 60)]
        [UIAlignment(UIAlignment.Center)]
        public decimal? StandardMH => Model.StandardMH;

        [DisplayName("MH wyk.")]
        [UIListColumn(0 + 97, Hidden = false, Size = 60)]
        [UIAlignment(UIAlignment.Center)]
        public decimal? StandardMHDone => Model.StandardMHDone;

        public ProductInspectionCardItemVM(ProductInspectionCardItemModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Passes the row model's task through unawaited, so this class does no loading itself.
        /// </summary>
        public Task<ProductInspectionCard> GetModel()
        {
            return Model.GetModel();
        }
    }
}
