/*
 * Presents one order as a row in an order list, wrapping an OrderListItemModel and exposing its
 * fields as properties. Attributes on each property place it either as a desktop table column or
 * in a mobile grid cell, and some properties exist only for mobile. Text colors come from the
 * order's realization state. Group reads the parent list's filter to choose the grouping key.
 * GetModel hands loading of the full Order entity to the wrapped model.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Styles;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.Data.Models;
using Allaren.Modules.Orders.Logic;
using TalteZa.Modules.Orders;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
    public class OrderListItemVM : ListItemVM<OrderListItemModel>, IEntityContainer<Order>
    {
        private OrdersVM.FilterVM _parentFilter;

        public OrdersVM Parent { get; }
        /// <summary>
        /// The cast result is cached only when it is non-null. If the parent's filter is not an
        /// OrdersVM.FilterVM, the cast is retried on every access and the result stays null. A null
        /// Parent fails here on first use.
        /// </summary>
        internal OrdersVM.FilterVM ParentFilter => _parentFilter ?? (_parentFilter = Parent.Filter as OrdersVM.FilterVM);
        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        public override string DisplayName => Number;

        /// <summary>
        /// OrderHelper picks a color for the realization state, falling back to the given
        /// style-manager color.
        /// </summary>
        public UIColor PrimaryTextColor => OrderHelper.GetSpecialStyleColor(Model.RealizationState, UIStyleManager.PrimaryTextColor);
        public UIColor SecondaryTextColor => OrderHelper.GetSpecialStyleColor(Model.RealizationState, UIStyleManager.SecondaryTextColor);

        #region Desktop & Mobile Columns

        [DisplayName("Grupa"), UIListColumn(TableColumn.Group, Size = 100, GroupIndex = 0)]
        public string Group
        {
            get
            {
                // A null result means the list is not grouped. This happens when there is no
                // filter or no grouping column, and also for any grouping column not handled
                // below.
                switch (ParentFilter?.GroupByColumn)
                {
                    case null:
                        return null;
                    case OrdersGroupByColumns.Supervisor:
                        // Orders without a supervisor get an empty string rather than null, so
                        // they form their own group instead of reading as "not grouped".
                        return Model.SupervisorId == null ? "" : Model.SupervisorName;
                    case OrdersGroupByColumns.Status:
                        return Model.StatusName ?? "";
                    default:
                        return null;
                }
            }
        }

        [DisplayName("Data"), UIListColumn(TableColumn.Start, Format = "yyyy-MM-dd", Size = 50)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public DateTime? Start => Model.StartDate;

        /// <summary>
        /// Mobile layout cells are given as (row, column). This cell shows the same date as Start,
        /// pre-formatted as text, and is null when the order has no start date.
        /// </summary>
        [UILayout(0, 0, Alignment = UILayoutAlignment.Center, ColumnSizeMode = SizeMode.AutoSize)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string StartMobile => Model.StartDate?.ToString("yyyy-MM-dd");

        /// <summary>
        /// Fixed 16-unit column holding only a visual divider between the date and the number on
        /// the mobile row.
        /// </summary>
        [UILayout(0, 1, Alignment = UILayoutAlignment.Center, ColumnSizeMode = SizeMode.Fixed, ColumnSize = 16)]
        [UIStyle(Color = "@secondary-text")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string Separator1 => "|";

        [DisplayName("Numer"), UIListColumn(TableColumn.Number, Size = 80)]
        [UIStyle(ColorProperty = nameof(PrimaryTextColor), FontProperty = nameof(UIStyleManager.BoldFont))]
        [UILayout(0, 2)]
        public string Number => Model.Number;

        /// <summary>
        /// Same value as Start; only the column format differs, so the table shows just the year.
        /// </summary>
        [DisplayName("Rok"), UIListColumn(TableColumn.StartYear, Format = "yyyy", Size = 30)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        public DateTime? StartYear => Model.StartDate;

        [UILayout(1, 0, Alignment = UILayoutAlignment.Center, ColumnSizeMode = SizeMode.AutoSize)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string StartYearMobile => Model.StartDate?.ToString("yyyy");

        [DisplayName("Kierownik"), UIListColumn(TableColumn.SupervisorName, AutoSize = false, Size = 90)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UILayout(2, 0, ColumnSpan = 3)]
        public string SupervisorName => Model.SupervisorName;

        [DisplayName("Nazwa klienta"), UIListColumn(TableColumn.ClientName, Size = 150)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UILayout(1, 2, ColumnSpan = 2)]
        public virtual string ClientName => Model.ClientName;

        [UILayout(1, 1, Alignment = UILayoutAlignment.Center, ColumnSizeMode = SizeMode.Fixed, ColumnSize = 16)]
        [UIStyle(Color = "@secondary-text")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string Separator2 => "|";

        [UIListColumn(TableColumn.StatusName, AutoSize = false, Size = 90)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UILayout(0, 3)]
        public string Status => Model.StatusName;

        [UIListColumn(TableColumn.Kind, Size = 90)]
        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [UILayout(2, 3)]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public string KindName
        {
            get
            {
                // Orders without a kind show nothing. An id the dictionary does not resolve also
                // yields null through the null-conditional access below.
                if (!Model.OrderKindId.HasValue)
                    return null;

                return VendoDictionaries.GetOrderKind(Model.OrderKindId.Value)?.Name;
            }
        }

        #endregion

        public OrderListItemVM(OrdersVM parent, OrderListItemModel model)
        {
            Model = model;
            Parent = parent;
        }

        /// <summary>
        /// Satisfies IEntityContainer&lt;Order&gt;. The row keeps only list data, so the full
        /// entity is fetched asynchronously by the model.
        /// </summary>
        public Task<Order> GetModel() => Model.GetModel();
    }
}
