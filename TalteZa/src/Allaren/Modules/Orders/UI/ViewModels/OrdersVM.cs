/*
 * Is the orders list, optionally fixed to one order type, together with its filter panel.
 * SetInitializationParameters must run first and only once; it records the type. InitializeAsync
 * uses that type to pick the list item view model, and the type also shapes the filter's name, its
 * type choice and its lookups. InitializeAsync sets the repository-backed item source and the
 * Enter action, then builds the filter last. The query lambdas read Filter at each load, so they
 * see the filter even though it is created afterwards. The nested FilterVM maps its fields onto an
 * OrderListFilter and hides fields that need online access or permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.Data.Models;
using Allaren.Modules.Orders.Data.Repositories;
using Allaren.Modules.Orders.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    [UIController(typeof(OrdersController))]
    public sealed class OrdersVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        public bool ParametersInitializationDone { get; private set; }

        public EOrderType? Type { get; private set; }

        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public OrdersVM() : base(true)
        {
        }

        public Task SetInitializationParameters(EOrderType? type)
        {
            // A second call throws InvalidOperationException, and Type is kept from the first
            // call.
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            // Only a concrete type is written into Metadata; with null, nothing is stored there.
            if (type != null)
                Metadata.SetValue(nameof(Type), type);

            Type = type;
            ParametersInitializationDone = true;

            return Task.CompletedTask;
        }

        public async Task InitializeAsync()
        {
            // Service and Project get their own item view models, and any other value, including
            // null, Process and Production, uses OrderListItemVM. Each branch runs the same
            // repository query with the list type, the list filter, the filter panel's model when
            // it is an OrderListFilter (null otherwise) and the selected properties.
            if (Type == EOrderType.Service)
            {
                Items = new ReportSource<OrderListItemModel, ServiceOrderListItemVM>(
                    (x, selectedProperties) => Task.FromResult<IList<OrderListItemModel>>(AllarenUnitOfWork.Instance.GetRepository<IOrderRepository>().GetList(new OrdersListArgs(Type, x, Filter?.Filter as OrderListFilter, selectedProperties))),
                    x => new ServiceOrderListItemVM(this, x));
            }
            else if (Type == EOrderType.Project)
            {
                Items = new ReportSource<OrderListItemModel, ProjectOrderListItemVM>(
                    (x, selectedProperties) => Task.FromResult<IList<OrderListItemModel>>(AllarenUnitOfWork.Instance.GetRepository<IOrderRepository>().GetList(new OrdersListArgs(Type, x, Filter?.Filter as OrderListFilter, selectedProperties))),
                    x => new ProjectOrderListItemVM(this, x));
            }
            else
            {
                Items = new ReportSource<OrderListItemModel, OrderListItemVM>(
                    (x, selectedProperties) => Task.FromResult<IList<OrderListItemModel>>(AllarenUnitOfWork.Instance.GetRepository<IOrderRepository>().GetList(new OrdersListArgs(Type, x, Filter?.Filter as OrderListFilter, selectedProperties))),
                    x => new OrderListItemVM(this, x));
            }

            EnterAction = async () =>
            {
                // Opens an order only when the focused item is an OrderListItemVM or a type
                // derived from it, then refreshes the list; otherwise Enter does nothing.
                if (FocusedItem is OrderListItemVM)
                {
                    await AllarenEntityUIManager.ShowAsync<Order>(FocusedItemKey);
                    TryRefresh(true);
                }
            };

            // The filter is built after the item source. ReInitializeFilters is public, so a later
            // call replaces the filter with a new one for the same type.
            await ReInitializeFilters();
        }

        public override async Task ReInitializeFilters()
        {
            this.Filter = await AllarenAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this, Type));
        }

        /// <summary>
        /// Picks a translated title by type; a null type falls through to the generic orders title.
        /// </summary>
        public override string ToString() => Type switch
        {
            EOrderType.Process => _TX("Procesy"),
            EOrderType.Project => _TX("Projekty"),
            EOrderType.Service => _TX("Zlecenia serwisowe"),
            EOrderType.Production => _TX("Zlecenia produkcyjne"),
            _ => _TX("Zlecenia")
        };

        public override bool PersistListSettings => true;

        [UIIcon(IconProperty = nameof(Icon))]
        public class FilterVM : FilterVM<OrderListFilter>
        {
            private EOrderType? _type;
            private IItemLookup? _orderKinds;
            private IItemLookup? _statusesLookup;

            [UILayout(117)]
            [DisplayName(@"Okres od")]
            public DateTimeRange DateRange
            {
                // A null range in the model is shown as the default DateTimeRange.
                get => Model.DateRange.GetValueOrDefault();
                set => SetValue(() => Model.DateRange, v => Model.DateRange = v, value);
            }

            [DisplayName("Okres wg.")]
            [UILayout(122)]
            public OrderDateType? DateType
            {
                get => Model.DateType;
                set => Model.DateType = value;
            }

            [UILayout(125)]
            [DisplayName(@"Wykonane")]
            public bool Executed
            {
                // The model flags are nullable, and null reads as false; the three flags below
                // behave the same way.
                get => Model.Executed == true;
                set => SetValue(nameof(Executed), () => Model.Executed, v => Model.Executed = v, value);
            }

            [UILayout(133)]
            [DisplayName(@"Anulowane")]
            public bool Cancelled
            {
                get => Model.Cancelled == true;
                set => SetValue(nameof(Cancelled), () => Model.Cancelled, v => Model.Cancelled = v, value);
            }

            [UILayout(141)]
            [DisplayName(@"W realizacji")]
            public bool InRealization
            {
                get => Model.InRealization == true;
                set => SetValue(nameof(InRealization), () => Model.InRealization, v => Model.InRealization = v, value);
            }

            [UILayout(149)]
            [DisplayName(@"Zawieszone")]
            public bool Suspended
            {
                get => Model.Suspended == true;
                set => SetValue(nameof(Suspended), () => Model.Suspended, v => Model.Suspended = v, value);
            }

            [AllarenUIDictionary(AllarenDictionaryType.DocumentsSeries, IsMultiple = true)]
            [DisplayName(@"Seria")]
            [UILayout(157)]
            public IList<string>? Series
            {
                // Both directions copy the list with ToList, so editing the returned list leaves
                // the model unchanged and the model never holds the caller's list.
                get => Model.Series?.ToList();
                set => Model.Series = value?.ToList();
            }

            [AllarenUIListLookup(AllarenListType.Clients)]
            [DisplayName(@"Klient")]
            [UILayout(162)]
            public int? ClientId
            {
                get => Model.ClientId;
                set => SetValue(nameof(ClientId), () => Model.ClientId, x => Model.ClientId = x, value);
            }
            public bool ClientIdCanRead { get; private set; }

            [AllarenUIDictionary(AllarenDictionaryType.Employee)]
            [DisplayName(@"Odpowiedzialny")]
            [UILayout(168)]
            public int? SupervisorId
            {
                get => Model.SupervisorId;
                set => SetValue(nameof(SupervisorId), () => Model.SupervisorId, x => Model.SupervisorId = x, value);
            }

            [AllarenUIDictionary(AllarenDictionaryType.OrderType, RecordFilters = new[] { "IsActive=true" })]
            [DisplayName("Typ")]
            [UILayout(174)]
            public int? OrderType
            {
                // Bridges the dictionary's integer id to the EOrderType enum by casting both ways,
                // so the ids must match the enum's numeric values.
                get => (int?)EOrderType;
                set => EOrderType = ((EOrderType?)value);
            }
            /// <summary>
            /// The type choice is readable only when the list was not opened for a fixed type.
            /// </summary>
            public bool OrderTypeCanRead => _type == null;

            [DisplayName("Typ")]
            public EOrderType? EOrderType
            {
                get => Model.EOrderType;
                set
                {
                    // The cached kind and status lookups are dropped first, so the next read
                    // rebuilds them for the new type. The value then goes through SetValue under
                    // OrderType's name.
                    _orderKinds = null;
                    _statusesLookup = null;
                    SetValue(nameof(OrderType), () => Model.EOrderType, x => Model.EOrderType = x, value);
                }
            }

            [UILayout(182)]
            [AllarenUILookup(nameof(OrderKinds))]
            [DisplayName(@"Rodzaj")]
            public IList<int>? OrdersKinds
            {
                get => Model.KindsIds;
                set => SetValue(nameof(OrdersKinds), () => Model.KindsIds, x => Model.KindsIds = x, value);
            }

            [DisplayName(@"Rodzaje zleceń")]
            public IItemLookup? OrderKinds => _orderKinds ??= AllarenUILookup.Create(AllarenDictionaryType.Service_Position_Kind, (int?)(_type ?? EOrderType));

            [UILayout(188)]
            [AllarenUIDictionary(AllarenDictionaryType.Employee)]
            [DisplayName("Opiekun")]
            public int? EmployeeAttendant
            {
                get => Model.EmployeeAttendant;
                set => Model.EmployeeAttendant = value;
            }
            public bool EmployeeAttendantCanRead { get; private set; }


            [UILayout(194)]
            [AllarenUILookup(nameof(StatusesLookup))]
            [DisplayName(@"Status")]
            public IList<int>? StatusesIds
            {
                get => Model.StatusesIds;
                set => Model.StatusesIds = value;
            }
            public bool StatusesIdsCanRead { get; private set; }
            /// <summary>
            /// Cached the same way as OrderKinds, but built from the status dictionary with the
            /// predefined order status filter.
            /// </summary>
            public IItemLookup? StatusesLookup => _statusesLookup ??= AllarenUILookup.Create(AllarenDictionaryType.Pwu, (int?)(_type ?? EOrderType), false, PredefinedFilters.Statuses.ForOrders);


            [UILayout(202)]
            [UIEnumLookup(typeof(OrdersGroupByColumns))]
            [DisplayName("Grupuj po")]
            public OrdersGroupByColumns? GroupByColumn
            {
                get => Model.GroupByColumn;
                set => Model.GroupByColumn = value;
            }

            [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public FilterVM()
            {
            }

            public override async Task InitializeAsync()
            {
                await base.InitializeAsync();
                // The permission flags are set only after base initialization has run.
                Initialize();
            }

            public Task SetInitializationParameters(ListVM listVM, EOrderType? type)
            {
                if (ParametersInitializationDone)
                    throw new InvalidOperationException();

                // The name passed to the base includes the type's numeric value, so each type gets
                // a distinct name. A type with value 3 gives "OrderFilter_3", and no type gives
                // "OrderFilter".
                base.SetInitializationParameters(type == null ? "OrderFilter" : "OrderFilter_" + (int)type.Value, listVM);

                _type = type;
                ParametersInitializationDone = true;

                return Task.CompletedTask;
            }

            public void Initialize()
            {
                // SECURITY
                ClientIdCanRead = true;
                // The attendant field requires the app to be online and to hold either of two
                // client access permissions; the status field requires only being online.
                EmployeeAttendantCanRead = AllarenAppContext.IsOnline && (AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.KlienciDostepDoNieswoichKlientowNieograniczonyDostep) || AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.KlienciDostepDoNieswoichKlientowZlecenia));
                StatusesIdsCanRead = AllarenAppContext.IsOnline;
                // HIDE
                if (!EmployeeAttendantCanRead)
                    EmployeeAttendant = null;
            }
        }
    }
}
