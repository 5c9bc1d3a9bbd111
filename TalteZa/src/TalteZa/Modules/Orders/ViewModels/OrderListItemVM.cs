/*
 * Row view model for order lists. Its attributes place the properties on a three-row grid: date,
 * separator, number and status on row 0; year, separator and client on row 1; supervisor on row 2.
 * Text colours come from OrderHelper, which is given the order's realization state and the
 * standard primary or secondary text colour. All values are read straight from the wrapped list
 * model on each access.
 */
using System.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using TalteZa.Models.CRM;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Orders.ViewModels {
    public class OrderListItemVM : ListItemVM, IEntityContainer<Order> {

        public OrderListItemModel Model { get; }
        /// <summary>
        /// Gives generic code the Order entity held by the list model, not the row model itself.
        /// </summary>
        Order IEntityContainer<Order>.Model => Model.Model;

        public override int Id => Model.Id;


        /// <summary>
        /// Rows are identified to the user by the order number.
        /// </summary>
        public override string DisplayName => Number;

        /// <summary>
        /// Number uses this colour, while the other coloured columns use SecondaryTextColor.
        /// </summary>
        public StyleColor PrimaryTextColor => OrderHelper.GetSpecialStyleColor(Model.RealizationState, UIStyleManager.PrimaryTextColor);

        public StyleColor SecondaryTextColor => OrderHelper.GetSpecialStyleColor(Model.RealizationState, UIStyleManager.SecondaryTextColor);
        [DisplayName("Data")]
        [UIListColumn]
        [UILayout(0, 0, ColumnSizeMode = SizeMode.Auto, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Start => Model.StartDate?.ToString("dd-MM");

        /// <summary>
        /// Pure layout filler: it has no UIListColumn, and its fixed 16-unit column lines up with
        /// Separator2 below.
        /// </summary>
        [UILayout(0, 1, ColumnSizeMode = SizeMode.Fixed, HorizontalOptions = LayoutOptions.End, ColumnSize = 16)]
        [UIStyle(Color = "@secondary-text")]
        public string Separator1 => "|";

        [DisplayName("Numer")]
        [UIListColumn]
        [UILayout(0, 2)]
        [UIStyle(ColorProperty = nameof(PrimaryTextColor), FontProperty = "BoldFont")]
        public string Number => Model.Number;

        [DisplayName("Status")]
        [UIListColumn]
        [UILayout(0, 3)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Status => Model.StatusName;

        [DisplayName("Rok")]
        [UIListColumn]
        [UILayout(1, 0, ColumnSizeMode = SizeMode.Auto, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string StartYear => Model.StartDate?.ToString("yyyy");

        [UILayout(1, 1, ColumnSizeMode = SizeMode.Fixed, HorizontalOptions = LayoutOptions.End, ColumnSize = 16)]
        [UIStyle(Color = "@secondary-text")]
        public string Separator2 => "|";

        [DisplayName("Klient")]
        [UIListColumn]
        [UILayout(1, 2, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string Name => Model.ClientName;



        [DisplayName("Nadzorujący")]
        [UIListColumn]
        [UILayout(2, 0, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public string SupervisorName => Model.SupervisorName;

        public OrderListItemVM(OrderListItemModel model) {
            Model = model;
        }
    }
}
