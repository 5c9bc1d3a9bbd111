/*
 * Order list, either fixed to one order type or covering all types. The type is stored in
 * metadata, chooses the row view model and the caption, and goes to the repository on each load
 * together with the current filter. Service orders get rows with a subject column, while every
 * other type, and no type, share the plain row. Enter opens the focused order's card and refreshes
 * the list when the card reports a change.
 */
using System;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Modules.Orders.Controllers;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using TalteZa.Models.CRM;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Orders.ViewModels {
    [UIController(typeof(OrdersController))]
    public sealed class OrdersVM : ListVM {
        public EOrderType? Type { get; }

        public OrdersVM(EOrderType? type) : base(true) {

            // Only a fixed list gets a Type metadata entry.
            if(type.HasValue)
                Metadata.SetValue("Type", type.Value);
            Type = type;

            // The loaders read Filter lazily and pass null when no filter is set or its model is
            // not an OrderListFilter.
            if(type.HasValue && type == EOrderType.Service) {
                Items = new ReportSource<OrderListItemModel, ServiceOrderListItemVM>(
                    x => UnitOfWork.Instance.OrderRepository.GetOrdersList(Type, x, (Filter?.Filter as OrderListFilter)), x => new ServiceOrderListItemVM(x));
            }
            else {
                Items = new ReportSource<OrderListItemModel, OrderListItemVM>(
                    x => UnitOfWork.Instance.OrderRepository.GetOrdersList(Type, x, (Filter?.Filter as OrderListFilter)), x => new OrderListItemVM(x));
            }

            EnterAction = () => {
                // ServiceOrderListItemVM derives from OrderListItemVM, so rows of both sources
                // pass this check. The row's order type and id pick the card.
                if(FocusedItem is OrderListItemVM item)
                    CardManager.ShowOrderCard(item.Model.Type, item.Model.Id, x => x.WhenNotNull(Refresh));
            };

            Filter = new FilterVM(type);
        }

        /// <summary>
        /// Filter over an OrderListFilter model: the setters write into the model through SetValue,
        /// and DateTimeRange copies the date range in and out of it.
        /// </summary>
        private class FilterVM : TalteZa.UI.ViewModels.FilterVM<OrderListFilter>, IFilterWithDateTimeRange {
            private EOrderType? _type;
            private FilterIntervalVM _filterIntervalVM;

            [UIBrowsable(false)]
            public FilterDateTimeRange DateTimeRange {
                // A new range is built on each read, and a missing Start or End reads as
                // DateTime's default value.
                get => new FilterDateTimeRange {
                    DateTimePart = Model.DateTimePart,
                    Offset = Model.DateTimeOffset,
                    Start = Model.Start.GetValueOrDefault(),
                    End = Model.End.GetValueOrDefault(),
                    IsInfinityStart = Model.IsInfinityStart
                };
                // All five fields are copied, so a range set here replaces the model's whole date
                // range.
                set {
                    Model.Start = value.Start;
                    Model.End = value.End;
                    Model.DateTimePart = value.DateTimePart;
                    Model.DateTimeOffset = value.Offset;
                    Model.IsInfinityStart = value.IsInfinityStart;
                }
            }

            [UILayout(0)]
            public FilterIntervalVM FilterIntervalVM { get; }

            [UILayout(1)]
            public bool Executed {
                get => Model.Executed;
                set => SetValue(
                    nameof(Executed),
                    () => Model.Executed,
                    v => Model.Executed = v,
                    value);
            }

            [UILayout(2)]
            public bool Cancelled {
                get => Model.Cancelled;
                set => SetValue(
                    nameof(Cancelled),
                    () => Model.Cancelled,
                    v => Model.Cancelled = v,
                    value);
            }

            [UILayout(3)]
            public bool InRealization {
                get => Model.InRealization;
                set => SetValue(
                    nameof(InRealization),
                    () => Model.InRealization,
                    v => Model.InRealization = v,
                    value);
            }

            [UILayout(4)]
            public bool Suspended {
                get => Model.Suspended;
                set => SetValue(
                    nameof(Suspended),
                    () => Model.Suspended,
                    v => Model.Suspended = v,
                    value);
            }

            [UILayout(5)]
            [UIListEditor(VendoListType.Clients, AllowNull = true)]
            public int? ClientId {
                get => Model.ClientId;
                set => SetValue(
                    nameof(ClientId),
                    () => Model.ClientId,
                    x => Model.ClientId = x,
                    value);
            }

            [UILayout(6)]
            [UIVendoDictionary(DbDictionaryType.Employee, true, SupportsDbDictionarySearchFilter.FromDbType)]
            public int? SupervisorId {
                get => Model.SupervisorId;
                set => SetValue(
                    nameof(SupervisorId),
                    () => Model.SupervisorId,
                    x => Model.SupervisorId = x,
                    value);
            }

            [UILayout(7)]
            [UIEnumLookup(typeof(EOrderType), true)]
            public EOrderType? EOrderType {
                get => Model.EOrderType;
                set => SetValue(
                    nameof(EOrderType),
                    () => Model.EOrderType,
                    x => Model.EOrderType = x,
                    value);
            }

            /// <summary>
            /// True only for the all-types list. A fixed list uses its own type for OrderKinds,
            /// whatever this filter's order type holds.
            /// </summary>
            public bool EOrderTypeCanRead => !_type.HasValue;

            [UILayout(8)]
            [UILookup(nameof(OrderKinds), DataSourceSelectedItemMember = "FocusedItem", ValueMember = "Key", DisplayMember = "Display", ItemLookupType = typeof(OrderGeneralVM.OrderKindItemLookup))]
            public int? OrderKind {
                get => Model.KindId;
                set => SetValue(
                    nameof(OrderKind),
                    () => Model.KindId,
                    x => Model.KindId = x,
                    value);
            }

            [UIBrowsable(false)]
            public DictionaryBaseVM<Entities.IDictionaryItem> OrderKinds => new DictionaryBaseVM<Entities.IDictionaryItem>(
                DbDictionaries.GetOrderKinds(_type ?? EOrderType).Cast<Entities.IDictionaryItem>().ToList(),
                x => x.Id,
                x => x.Name,
                true
            );

            /// <summary>
            /// The settings key is "OrderFilter" for the all-types list, or "OrderFilter_" plus the
            /// type's numeric value, so a type with value 2 keeps its own filter under
            /// "OrderFilter_2".
            /// </summary>
            public FilterVM(EOrderType? type) : base(type.HasValue ? "OrderFilter_" + (int)type : "OrderFilter") {
                _type = type;
                FilterIntervalVM = new FilterIntervalVM(this);
            }

            /// <summary>
            /// Default state: only orders in realization, with the interval, supervisor, client,
            /// order type and kind cleared, and the executed, cancelled and suspended flags off.
            /// The assignments go through the setters, so the model is updated as well.
            /// </summary>
            protected override void ClearCore() {
                FilterIntervalVM.IntervalKind = null;
                InRealization = true;
                SupervisorId = null;
                Suspended = false;
                Cancelled = false;
                Executed = false;
                EOrderType = null;
                ClientId = null;
                OrderKind = null;
            }
        }

        /// <summary>
        /// A type outside the four listed cases, or no type, falls back to the general caption.
        /// </summary>
        public override string ToString() {
            if(Type.HasValue) {
                switch(Type) {
                    case EOrderType.Process: return "Procesy";
                    case EOrderType.Project: return "Projekty";
                    case EOrderType.Service: return "Zlecenia serwisowe";
                    case EOrderType.Production: return "Zlecenia produkcyjne";
                }
            }

            return "Zlecenia";
        }
    }
}
