/*
 * A list view model for order positions in production, backed by the order position repository and
 * filtered by an optional FilterVM. InitializeAsync enables filters only when the app is online,
 * sets the Enter action and builds the filter. OnViewCreating, once per instance, rebuilds the
 * filter and installs a ReportSource. Each query of that ReportSource reads the current filter
 * model and passes it to the repository. The nested FilterVM must come from
 * AllarenAsyncClassFactory with the owning list. It binds UI fields to a
 * ProductionOrderPositionsFilter model and defaults the date range to day precision.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Bazowe;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.Data.Models;
using Allaren.Modules.Orders.Data.Repositories;
using Allaren.Modules.Orders.UI.ViewModels;
using Allaren.Modules.Production.OrderPositions.Data.Models;
using System.ComponentModel;
using Allaren.UI.EntityUI;

namespace Allaren.Modules.Production.OrderPositions.UI
{
    [UIController(typeof(ProductionOrderPositionsController))]
    public class ProductionOrderPositionsVM : ListVM, IInitializeAsync, IListWithAsyncFilterCreating, IInitializeAsyncWithInitialParameters, IListLayoutProvider
    {
        /// <summary>
        /// Asks the ListVM base to keep this list's settings between sessions.
        /// </summary>
        public override bool PersistListSettings { get => true; }
        /// <summary>
        /// Lets the filter and item setup in OnViewCreating run only once, even if the view is
        /// created again.
        /// </summary>
        private bool _initializedOnViewCreating;
        public bool CanUseFilters { get; set; }

        public override string ListLayoutKey => "LayoutType";

        private bool _showAllColumns;

        public ProductionOrderPositionsVM()
            : base(true)
        {
        }

        public async Task InitializeAsync()
        {
            // Read once here. When offline, ReInitializeFilters builds no filter, so queries run
            // with a null filter.
            CanUseFilters = AllarenAppContext.IsOnline;

            // Opens the OrderPosition for the focused row and refreshes the list only after that
            // awaited call returns.
            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<OrderPosition>(FocusedItemKey);
                TryRefresh(true);
            };
            await ReInitializeFilters();
        }

        #region IListLayoutProvider

        /// <summary>
        /// Always reports AllColumns, whatever value SetParameters received.
        /// </summary>
        public ListLayoutType LayoutType()
        {
            return ListLayoutType.AllColumns;
        }

        #endregion

        /// <summary>
        /// Always true at the list level. FilterVM's property of the same name is a separate,
        /// settable member.
        /// </summary>
        public bool ParametersInitializationDone => true;

        #region Events

        public event AsyncEventHandler<EventArgs> FilterCreated;

        #endregion

        public override string ToString()
        {
            return Items.ToString();
        }

        /// <summary>
        /// Filters are rebuilt before items, and the flag is set before the base call. Because the
        /// flag is set only after both awaits complete, a call that throws earlier leaves it unset.
        /// </summary>
        public override async Task OnViewCreating()
        {
            if (_initializedOnViewCreating)
                return;

            await ReInitializeFilters();
            await ReinitializeItems();
            _initializedOnViewCreating = true;

            await base.OnViewCreating();
        }

        public override async Task ReInitializeFilters()
        {
            if (CanUseFilters)
            {
                Filter = await AllarenAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this));

                // The handler is copied to a local, so an unsubscription between the null check
                // and the call cannot leave a null delegate to invoke.
                var filterCreated = FilterCreated;
                if (filterCreated != null)
                    await filterCreated(this, EventArgs.Empty);
            }
        }

        private Task ReinitializeItems()
        {
            // The data function runs on each query, not here. It fetches the repository from the
            // unit of work each time and reads Filter at that moment, so a rebuilt filter is used
            // without recreating Items.
            Items = new ReportSource<OrderPositionListItemModel, OrderPositionListItemVM>((x, selectedProperties) =>
            {

                var orderPositionsRepo = AllarenUnitOfWork.Instance.GetRepository<IOrderPositionRepository>();
                // When no filter exists, or its model is of another type, the repository receives
                // null.
                var filter = Filter?.Filter as ProductionOrderPositionsFilter;

                return Task.FromResult(orderPositionsRepo.GetList(new OrderPositionsArgs(null, null, x, filter, selectedProperties)));
            }, x => new OrderPositionListItemVM(x));

            return Task.CompletedTask;
        }

        public Task SetParameters(bool showAllColumns = false)
        {
            _showAllColumns = showAllColumns;
            return Task.CompletedTask;
        }

        public class FilterVM : Allaren.UI.ViewModels.FilterVM<ProductionOrderPositionsFilter>
        {
            /// <summary>
            /// Obsolete with error set to true, so any direct "new FilterVM()" fails to compile.
            /// Instances come from AllarenAsyncClassFactory, as ReInitializeFilters does.
            /// </summary>
            [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public FilterVM()
            {
            }

            #region Properties Used in UI

            /// <summary>
            /// Unlike the other fields, this one is a plain auto property and is not stored in
            /// Model.
            /// </summary>
            [DisplayName("Aktywny")]
            public bool IsActive { get; set; }

            [UILayout(107)]
            [DisplayName("Okres od")]
            [UIEnumLookup(typeof(ZlecenieDataTyp))]
            public ZlecenieDataTyp? DateType 
            { 
                get => Model.DateType; 
                set => SetValue(nameof(DateType), () => Model.DateType, x => Model.DateType = x, value); 
            }

            [UILayout(116)]
            [DisplayName("Okres od")]
            public DateTimeRange DateRange
            {
                // A null range in the model reads as the default DateTimeRange.
                get => Model.DateRange.GetValueOrDefault();
                set => SetValue(() => Model.DateRange, v => Model.DateRange = v, value, nameof(DateRange));
            }

            [UILayout(124)]
            [DisplayName("Zlecenia")]
            [AllarenUIListLookup(AllarenListType.Orders, IsMultiple = true, ValueMember = "Id")]
            public IList<int> OrderIds 
            { 
                // Both directions copy the list, so the UI and the model never share one list
                // instance. Null stays null. The setter writes Model directly instead of going
                // through SetValue.
                get => Model.OrdersIds is { } ? new List<int>(Model.OrdersIds) : null; 
                set => Model.OrdersIds = value is { } ? new List<int>(value) : null;
            }

            [UILayout(134)]
            [DisplayName("Serie")]
            [AllarenUIDictionary(AllarenDictionaryType.DocumentsSeries, IsMultiple = true)]
            public IList<string> Series 
            { 
                get => Model.Series; 
                set => SetValue(nameof(Series), () => Model.Series, x => Model.Series = x, value); 
            }

            [UILayout(143)]
            [DisplayName("W realizacji")]
            public bool? InRealization 
            { 
                get => Model.InRealization; 
                set => SetValue(() => Model.InRealization, v => Model.InRealization = v, value, nameof(InRealization)); 
            }

            [UILayout(152)]
            [DisplayName("Wykonane")]
            public bool? Executed 
            { 
                get => Model.Executed; 
                set => SetValue(nameof(Executed), () => Model.Executed, v => Model.Executed = v, value); 
            }

            [UILayout(160)]
            [DisplayName("Anulowane")]
            public bool? Cancelled 
            { 
                get => Model.Cancelled; 
                set => SetValue(nameof(Cancelled), () => Model.Cancelled, v => Model.Cancelled = v, value); 
            }

            [UILayout(168)]
            [DisplayName("Zawieszone")]
            public bool? Suspended 
            { 
                get => Model.Suspended; 
                set => SetValue(nameof(Suspended), () => Model.Suspended, v => Model.Suspended = v, value); 
            }

            [UILayout(177)]
            [DisplayName("Pokaż tylko L-ki")]
            public bool? OnlyL 
            { 
                get => Model.OnlyL;
                set => SetValue(nameof(OnlyL), () => Model.OnlyL, v => Model.OnlyL = v, value);
            }

            #endregion

            #region Public properties

            /// <summary>
            /// Builds a new day-precision range on every read, so callers never share one instance.
            /// </summary>
            public DateTimeRange DefaultDateRange { get => new DateTimeRange(DateTimePrecision.Day); }

            #endregion

            #region Public methods and operators

            /// <summary>
            /// Base initialization runs first, and only then is the default date range applied.
            /// </summary>
            public override async Task InitializeAsync()
            {
                await base.InitializeAsync();
                Initialize();
            }

            public Task SetInitializationParameters(ListVM listVM)
            {
                // Single use: a second call throws InvalidOperationException. Parameters register
                // under the key "ProductionOrderItems" together with the owning list.
                if (ParametersInitializationDone)
                    throw new InvalidOperationException();

                SetInitializationParameters("ProductionOrderItems", listVM);
                ParametersInitializationDone = true;
                return Task.CompletedTask;
            }

            #endregion

            #region Private methods

            private void Initialize()
            {
                DateRange = DefaultDateRange;
            }

            #endregion

            /// <summary>
            /// Clearing resets only the date range here; the other fields of the filter model are
            /// left to the base class.
            /// </summary>
            protected override void ClearCore()
            {
                DateRange = DefaultDateRange;
            }

        }

    }
}
