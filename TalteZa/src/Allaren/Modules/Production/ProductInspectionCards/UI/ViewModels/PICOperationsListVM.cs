/*
 * Lists the operations of a product inspection card, either for one card id or, when no id is
 * available, by a filter the user can edit. There are two setups. The Func<int> constructor reads
 * the id once, hides the header and turns filters off. The parameterless constructor expects
 * SetParameters and then InitializeAsync, which turns filters on only when the app is online,
 * rebuilds the item source and creates the nested FilterVM. In both setups, Enter opens the
 * focused operation's record and refreshes the list afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Produkcja;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.FloatingMenu;
using Allaren.Framework;
using Allaren.FrameworkService;
using Allaren.Models;
using Allaren.Models.DTO;
using Allaren.Modules.Production.ProductInspectionCardOperations.UI.FloatingActions;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.UI.Controllers;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using Allaren.Utils;


namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    [UIController(typeof(ProductInspectionCardOperationsController))]
    public class PICOperationsListVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters, IListWithAsyncFilterCreating, IListLayoutProvider
    {
        
        // ################################# ################################# ################################
        // #
        // #    PROPERTIES
        // #
        // ################################# ################################# ################################
        
        private Func<int?> _kkwId;

        /// <summary>
        /// LayoutType returns this value. Only the Func&lt;int&gt; constructor sets it, so the
        /// parameterless path keeps the enum's default value.
        /// </summary>
        private ListLayoutType _layout;

        /// <summary>
        /// Gates ReInitializeFilters: while this is false, no FilterVM is created and FilterCreated
        /// is never raised.
        /// </summary>
        private bool CanUseFilters { get; set; } = false;
        
        
        // ################################# ################################# ################################
        // #
        // #    PERSIST SETTINGS
        // #
        // ################################# ################################# ################################

        public override bool PersistSettings { get { return true; } }

        
        // ################################# ################################# ################################
        // #
        // #    CTORS & INIT
        // #
        // ################################# ################################# ################################
        
        public PICOperationsListVM(Func<int> kkwId) : base(true)
        {
            AllarenGuard.ArgumentNotNull(kkwId, nameof(kkwId));

            _layout = ListLayoutType.WithoutHeader;
            CanUseFilters = false;
            CustomSupportSearchFilter = false;

            // The delegate is called once here and its result is captured, so this list always
            // loads that id, even if the source later returns another one.
            var id = kkwId();
            var repo = AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>();
            // The fetch ignores its filter argument f and wraps the synchronous repository call in
            // a completed task.
            Items = new ReportSource<PICOperationItemModel, PICOperationItemVM>(f => Task.FromResult(repo.List(id)), x => new PICOperationItemVM(x));

            // TryRefresh runs only after the ShowAsync task completes, so the reload picks up the
            // state left by the opened record.
            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<PICOperation>(FocusedItemKey);
                TryRefresh(true);
            };
        }
        
        /// <summary>
        /// Builds neither Items nor EnterAction. SetParameters and then InitializeAsync are
        /// expected to supply them.
        /// </summary>
        public PICOperationsListVM() : base(true)
        {
        }
        
        /// <summary>
        /// Only stores the delegate and does not call it. The item source calls it on each load,
        /// and a null result switches that load to filter-based listing.
        /// </summary>
        public Task SetParameters(Func<int?> kkwId)
        {
            _kkwId = kkwId;
            return Task.CompletedTask;
        }
        
        public async Task InitializeAsync()
        {
            // Must run before ReInitializeFilters because it sets CanUseFilters, which decides
            // whether a filter is created at all.
            Initialize();

            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<PICOperation>(FocusedItemKey);

                TryRefresh(true);
            };

            await ReInitializeFilters();
        }



        /// <summary>
        /// Builds a new item source whose choice is made at every load. If _kkwId returns 42,
        /// List(42) is used. If _kkwId is null or returns null, the filter overload receives
        /// Filter's PICOperationFilter (null when Filter is unset or of another type) together with
        /// f.
        /// </summary>
        private Task ReinitializeItems()
        {
            Items = new ReportSource<PICOperationItemModel, PICOperationItemVM>(
                f => Task.FromResult(_kkwId?.Invoke() is int kkwId
                    ? AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>().List(kkwId)
                    : AllarenUnitOfWork.Instance.GetRepository<IPICOperationRepository>().List(Filter?.Filter as PICOperationFilter, f)),
                x => new PICOperationItemVM(x));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates a new FilterVM bound to this list through SetInitializationParameters, then
        /// awaits the subscribers so they can attach to the new filter.
        /// </summary>
        public override async Task ReInitializeFilters()
        {
            if (CanUseFilters)
            {
                Filter = await AllarenAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this));

                // Copied to a local so that a handler removed between the null check and the call
                // cannot cause a null invocation.
                var filterCreatedHandler = FilterCreated;
                if (filterCreatedHandler != null)
                    await filterCreatedHandler(this, EventArgs.Empty);
            }
        }

        public bool ParametersInitializationDone => true;

        public event AsyncEventHandler<EventArgs> FilterCreated;

        public override bool PersistListSettings { get => true; }


        private void Initialize()
        {
            // Filters are enabled only while the app is online. Offline, no FilterVM is created.
            CanUseFilters = AllarenAppContext.IsOnline;
            ReinitializeItems();
        }

        public ListLayoutType LayoutType()
        {
            return _layout;
        }
        

        // ################################# ################################# ################################
        // #
        // #    SUBCLASSES
        // #
        // ################################# ################################# ################################
        
        public class FilterVM : FilterVM<PICOperationFilter>, IInitializeAsync, IInitializeAsyncWithInitialParameters
        {
            

            public DateTimeRange DefaultDateRange => new DateTimeRange(default(DateTimePrecision), false, 1, default(DateTimePrecision));
            
            [UILayout(115)]
            [DisplayName("Okres od")]
            public DateTimeRange DateRange
            {
                // A model with no range reads as the default DateTimeRange, not null.
                get => Model.DateRange.GetValueOrDefault();
                set => SetValue(() => Model.DateRange, c => Model.DateRange = c, value);
            }

            [UILayout(123)]
            [DisplayName("Okres wg")]
            public KKWDataTyp? DateType
            {
                get => Model.DataType;
                // A null value is stored in the model as the enum's default through
                // GetValueOrDefault.
                set => SetValue(nameof(DateType), () => Model.DataType, (v) => Model.DataType = v.GetValueOrDefault(), value);
            }
            
            [UILayout(132)]
            [DisplayName("Typ operacji")]
            public KKWNodType? OpType
            {
                get => Model.OperationType;
                set => SetValue(nameof(OpType), () => Model.OperationType, (v) => Model.OperationType = v, value);
            }
            
            [UILayout(141)]
            [AllarenUIDictionary(AllarenDictionaryType.TechnologyGroups, IsMultiple = true)]
            [DisplayName("Grupa technologiczna")]
            public IList<int> TechnologyGroupId
            {
                get => Model.TechnologyGroupId;
                set => SetValue(nameof(TechnologyGroupId), () => Model.TechnologyGroupId, (x) => Model.TechnologyGroupId = x, value);
            }
            
            [UILayout(152)]
            [AllarenUIListLookup(AllarenListType.Orders, IsMultiple = true, ValueMember = nameof(OrderListItemModel.Id))]
            [DisplayName("Zlecenia")]
            public IList<int> OrderIds
            {
                // Both get and set copy the list with ToList, so the editor and the model never
                // share a list instance, and null stays null. The setter assigns the model
                // directly instead of going through SetValue.
                get => Model.OrderId?.ToList();
                set => Model.OrderId = value?.ToList();
            }
            
            
            [UILayout(161)]
            [AllarenUIDictionary(AllarenDictionaryType.TechnologyOperations, IsMultiple = true)]
            [DisplayName("Operacje technologiczne")]
            public IList<int> TechnologyOperationIds
            {
                // Copies and assigns the model's technology operation ids directly, the same way
                // OrderIds does.
                get => Model.TechOperationId?.ToList();
                set => Model.TechOperationId = value?.ToList();
            }
            
            [UILayout(170)]
            [AllarenUIDictionary(AllarenDictionaryType.Warehouse, IsMultiple = true)]
            [DisplayName("Magazyny")]
            public IList<int> Warehouses
            {
                get => Model.WarehouseId;
                set => SetValue(nameof(Warehouses), () => Model.WarehouseId, (x) => Model.WarehouseId = x, value);
            }

            [UILayout(178)]
            [DisplayName("W realizacji")]
            public bool? InRealization
            {
                get => Model.InRealization;
                set => SetValue(() => Model.InRealization, c => Model.InRealization = c, value);
            }

            [UILayout(187)]
            [DisplayName("Wykonane")]
            public bool? Executed
            {
                get => Model.Executed;
                set => SetValue(nameof(Executed), () => Model.Executed, (v) => Model.Executed = v, value);
            }
            
            [UILayout(195)]
            [DisplayName("Anulowane")]
            public bool? Cancelled
            {
                get => Model.Cancelled;
                set => SetValue(nameof(Cancelled), () => Model.Cancelled, (v) => Model.Cancelled = v, value);
            }
            
            [UILayout(203)]
            [DisplayName("Zawieszone")]
            public bool? Suspended
            {
                get => Model.Suspended;
                set => SetValue(nameof(Suspended), () => Model.Suspended, (v) => Model.Suspended = v, value);
            }

            /// <summary>
            /// A plain auto-property held only on this view model and never written into Model.
            /// </summary>
            [UILayout(211)]
            [DisplayName("Zbiorcze")]
            public bool Cumulative { get; set; }
            
            /// <summary>
            /// Marked obsolete as an error, so constructing it directly fails at compile time.
            /// Instances come from AllarenAsyncClassFactory, as in ReInitializeFilters.
            /// </summary>
            [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public FilterVM()
            {
            }
            
            public override async Task InitializeAsync()
            {
                // Base initialization runs first, so the defaults set next override anything the
                // base assigns to these three fields.
                await base.InitializeAsync();
                Initialize();
            }

            private void Initialize()
            {
                // Starting values are the default date range, dates taken by KKWDataTyp.DataKKW,
                // and all operation types.
                DateRange = DefaultDateRange;
                DateType = KKWDataTyp.DataKKW;
                OpType = KKWNodType.Wszystkie;
            }

            public Task SetInitializationParameters(ListVM listVM)
            {
                // Only one call is allowed per instance; a second call throws
                // InvalidOperationException.
                if (ParametersInitializationDone)
                    throw new InvalidOperationException();
                // Registers the filter under the name PICOperationsFilter with its owning list.
                base.SetInitializationParameters("PICOperationsFilter", listVM);
                ParametersInitializationDone = true;

                return Task.CompletedTask;
            }

            /// <summary>
            /// Restores only the three defaults that Initialize sets. This override leaves groups,
            /// orders, operations, warehouses, the status flags and Cumulative as they are.
            /// </summary>
            protected override void ClearCore()
            {
                DateRange = DefaultDateRange;
                DateType = KKWDataTyp.DataKKW;
                OpType = KKWNodType.Wszystkie;
            }
        }
    }
}
