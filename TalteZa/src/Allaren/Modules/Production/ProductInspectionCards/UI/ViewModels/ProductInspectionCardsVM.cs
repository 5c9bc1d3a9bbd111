/*
 * List view model for product inspection cards, with an asynchronously created filter and a report
 * source that loads its rows from the repository. InitializeAsync sets the Enter action, reads
 * whether the app is online, rebuilds the filter and then the items. The filter is created only
 * when online, and the item query reads the current Filter each time it loads. The nested FilterVM
 * maps most of its properties onto a ProductInspectionCardFilter model, and FilterCreated is
 * raised after each new filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.API.DTO.Produkcja;
using Allaren.Collections.ObjectModel;
using Allaren.Core;
using Allaren.Data;
using Allaren.Data.Filters;
using Allaren.Drivers;
using Allaren.Framework;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.UI.Controllers;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    [UIController(typeof(ProductInspectionCardsController))]
    public class ProductInspectionCardsVM : ListVM, IInitializeAsync, IListWithAsyncFilterCreating
    {
        /// <summary>
        /// Set only by Initialize from AllarenAppContext.IsOnline. When it is false,
        /// ReInitializeFilters leaves Filter as it was and does not raise FilterCreated.
        /// </summary>
        private bool CanUseFilters { get; set; }

        #region ctor

        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public ProductInspectionCardsVM()
           : base(true)
        {
        }

        #endregion

        #region Initialize

        public async Task InitializeAsync()
        {
            // Enter opens the focused card's record window and waits until ShowAsync completes
            // before calling TryRefresh(true), so the list reloads after the window is done.
            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<ProductInspectionCard>(FocusedItemKey);
                TryRefresh(true);
            };

            // Initialize must run before ReInitializeFilters, because that method checks
            // CanUseFilters.
            Initialize();
            await ReInitializeFilters();
            await ReinitializeItems();
        }
        #endregion

        #region Filters

        /// <summary>
        /// Filter view model over ProductInspectionCardFilter. Most properties read straight from
        /// Model and write through SetValue with a getter and a setter delegate, some also passing
        /// the property name explicitly.
        /// </summary>
        public class FilterVM : FilterVM<ProductInspectionCardFilter>
        {
            #region Fields

            private IItemLookup _cardTypes;

            #endregion

            #region Properties

            [UILayout(82)]
            [DisplayName("Okres od")]
            public DateTimeRange DateRange
            {
                // A null DateRange in the model reads as a default DateTimeRange.
                get => Model.DateRange.GetValueOrDefault();
                set => this.SetValue(() => Model.DateRange, v => Model.DateRange = v, value);
            }

            [UILayout(90)]
            [DisplayName("W realizacji")]
            public bool? InRealization
            {
                get => Model.InRealization;
                set => this.SetValue(() => Model.InRealization, v => Model.InRealization = v, value);
            }

            [UILayout(98)]
            [DisplayName("Wykonane")]
            public bool? Executed
            {
                get => Model.Executed;
                set => this.SetValue(nameof(Executed), () => Model.Executed, v => Model.Executed = v, value);
            }

            [UILayout(106)]
            [DisplayName("Anulowane")]
            public bool? Cancelled
            {
                get => Model.Cancelled;
                set => this.SetValue(nameof(Cancelled), () => Model.Cancelled, v => Model.Cancelled = v, value);
            }

            [UILayout(114)]
            [DisplayName("Zawieszone")]
            public bool? Suspended
            {
                get => Model.Suspended;
                set => this.SetValue(nameof(Suspended), () => Model.Suspended, v => Model.Suspended = v, value);
            }

            /// <summary>
            /// Cumulative, DateType and Sorting are plain auto-properties whose values are kept on
            /// this view model and are not copied into Model.
            /// </summary>
            [UILayout(122)]
            [DisplayName("Zbiorcze")]
            public bool Cumulative { get; set; }

            [UILayout(125)]
            [UIEnumLookup(typeof(KKWRodzaj))]
            public KKWRodzaj? ProductionInscpectionCardType
            {
                get => Model.ProductionInscpectionCardType;
                set => this.SetValue(nameof(ProductionInscpectionCardType), () => Model.ProductionInscpectionCardType, x => Model.ProductionInscpectionCardType = x, value);
            }

            [UILayout(133)]
            [UIEnumLookup(typeof(TechnologiaRodzaj))]
            [DisplayName("Rodzaj technologii")]
            public TechnologiaRodzaj? TechnologyType
            {
                get => Model.TechnologyType;
                set => this.SetValue(nameof(TechnologyType), () => Model.TechnologyType, x => Model.TechnologyType = x, value);
            }

            [UILayout(142)]
            [UIEnumLookup(typeof(KKWStatus))]
            [DisplayName("Stan")]
            public KKWStatus State
            {
                get => Model.State;
                set => this.SetValue(nameof(State), () => Model.State, x => Model.State = x, value);
            }

            [UILayout(151)]
            [AllarenUIDictionary(AllarenDictionaryType.Warehouse, IsMultiple = true)]
            [DisplayName("Magazyny")]
            public IList<int> Warehouses
            {
                get => Model.WarehouseIds;
                set => this.SetValue(nameof(Warehouses), () => Model.WarehouseIds, x => Model.WarehouseIds = x, value);
            }

            [UILayout(160)]
            [DisplayName("Okres od")]
            public KKWDataTyp? DateType { get; set; }

            [UILayout(165)]
            public KKWZapytanieSortowanieDTO Sorting { get; set; }

            [UILayout(167)]
            [AllarenUIListLookup(AllarenListType.Orders, IsMultiple = true, ValueMember = nameof(TalteZa.Entities.Order.Id))]
            [DisplayName("Zamówienia")]
            public IList<int> OrderIds
            {
                // Both directions build a new list with ToList, so the UI and Model never share
                // one list instance; null stays null.
                get => Model.OrderIds?.ToList();
                set => Model.OrderIds = value?.ToList();
            }

            #endregion

            #region Ctor

            [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
            public FilterVM() { }

            #endregion

            public override async Task InitializeAsync()
            {
                await base.InitializeAsync();

                Initialize();
            }
            /// <summary>
            /// May run only once per instance, and a second call throws InvalidOperationException.
            /// The work is synchronous, so a completed task is returned.
            /// </summary>
            public Task SetInitializationParameters(ListVM listVM)
            {
                if (ParametersInitializationDone)
                    throw new InvalidOperationException();

                SetInitializationParameters("ProductInspectionCardsFilter", listVM);
                ParametersInitializationDone = true;

                return Task.CompletedTask;
            }

            #region FilterVM

            /// <summary>
            /// Clearing resets DateRange to DefaultDateRange and both type lookups to null. Other
            /// filter values are not touched here.
            /// </summary>
            protected override void ClearCore()
            {
                DateRange = DefaultDateRange;

                TechnologyType = default;
                ProductionInscpectionCardType = default;
            }
            #endregion

            #region Private methods
            private void Initialize()
            {
            }
            /// <summary>
            /// A new range is built on every read, so no range instance is shared between filters.
            /// </summary>
            public DateTimeRange DefaultDateRange => new DateTimeRange(default(DateTimePrecision), false, 1, default(DateTimePrecision));
            #endregion
        }
        #endregion

        #region Misc

        private Task ReinitializeItems()
        {
            // The repository is fetched each time the source loads. The filter is cast through
            // object with as, so a missing or differently typed filter becomes null before List is
            // called with SearchFilter.
            Items = new ReportSource<ProductInspectionCardItemModel, ProductInspectionCardItemVM>(
                        x => AllarenUnitOfWork.Instance.GetRepository<IProductInspectionCardRepository>().List((object)Filter?.Filter as ProductInspectionCardFilter, SearchFilter),
                        x => new ProductInspectionCardItemVM(x));
            return Task.CompletedTask;
        }

        public override async Task ReInitializeFilters()
        {
            if (CanUseFilters)
            {
                // The factory receives SetInitializationParameters(this) as its setup step, which
                // ties the new filter to this list.
                Filter = await AllarenAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this));
                // The handler is awaited so subscribers finish before ReInitializeFilters returns.
                // With no subscribers the event is skipped.
                if (FilterCreated != null)
                    await FilterCreated(this, EventArgs.Empty);
            }
        }

        public override string ToString() => "KKW".TX();

        public override bool PersistListSettings => true;

        #endregion

        #region Private methods

        private void Initialize()
        {
            CanUseFilters = AllarenAppContext.IsOnline;
        }
        #endregion

        public event AsyncEventHandler<EventArgs> FilterCreated;
    }
}
