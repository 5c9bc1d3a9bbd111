/*
 * Drives the technology list: it builds an optional filter panel, binds the grid to a report
 * source that queries the technology repository with the current filter, and opens the focused
 * technology on Enter. InitializeAsync fixes the order: first it reads filter availability from
 * the online state, then it creates the filter, then the items source, whose query reads Filter
 * each time it runs. The nested FilterVM maps product, warehouse, group and flag fields onto a
 * TechnologyFilter model and loads the warehouse list its dropdown needs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Models;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologiesController))]
    public class TechnologiesVM : ListVM, IInitializeAsync, IListWithAsyncFilterCreating
    {
        #region Filter event

        /// <summary>
        /// Raised after ReInitializeFilters builds a new FilterVM, so listeners can hook up to the
        /// fresh filter.
        /// </summary>
        public event AsyncEventHandler<EventArgs> FilterCreated;

        #endregion

        #region Filter

        public class FilterVM : FilterVM<TechnologyFilter>
        {
            #region Layout

            [UILayout]
            [VendoUIListLookup(VendoListType.Articles)]
            [DisplayName("Wyrób")]
            public int? ProductId
            {
                get => Model.ProductId;
                set => this.SetValue(() => Model.ProductId, x => Model.ProductId = x, value);
            }

            [UILayout]
            [DisplayName("Magazyn")]
            [UILabel(TextProperty = nameof(WarehouseName))]
            [UIDictionary(nameof(Warehouses), ValueMember = nameof(Warehouse.Id), DisplayMember = nameof(Warehouse.Name), AllowNull = true)]
            public int? WarehouseId
            {
                get => Model.WarehouseId;
                set => this.SetValue(() => Model.WarehouseId, x => Model.WarehouseId = x, value);
            }

            [UILayout]
            [UILabel(TextProperty = nameof(TechnologyGroup))]
            [VendoUIDictionary(VendoDictionaryType.TechnologyGroups, IsMultiple = true )]
            public IList<int> TechnologyGroupId
            {
                // The multi-select group picker reads and writes the filter's TechnologyGroup list
                // directly, so the property name and the model field differ.
                get => Model.TechnologyGroup;
                set => this.SetValue(() => Model.TechnologyGroup, x => Model.TechnologyGroup = x, value);
            }

            [UILayout]
            [DisplayName("Aktywne")]
            public bool? Active
            {
                get => Model.Active;
                // Unlike the fields above, the three flags write straight to the model without
                // going through SetValue.
                set => Model.Active = value;
            }

            [UILayout]
            [DisplayName("Zaakceptowane")]
            public bool? Accepted
            {
                get => Model.Accepted;
                set => Model.Accepted = value;
            }

            [UILayout]
            [DisplayName("Domyślne")]
            public bool? Default
            {
                get => Model.Default;
                set => Model.Default = value;
            }

            #endregion

            #region Properties

            [DisplayName("Magazyny")]
            public IList<Warehouse> Warehouses { get; private set; }

            public string WarehouseName => FX._T("Magazyn");
            public string TechnologyGroup => FX._T("Grupa technologii");

            #endregion

            /// <summary>
            /// The error flag on Obsolete makes a direct call to new FilterVM() fail to compile, so
            /// instances are made through VendoAsyncClassFactory, as in ReInitializeFilters.
            /// </summary>
            [Obsolete( "Initalize using VendoAsyncClassFactory", true )]
            public FilterVM() { }

            public Task SetInitializationParameters( ListVM listVM )
            {
                // Parameters may be set only once; a second call throws.
                if ( ParametersInitializationDone )
                    throw new InvalidOperationException();

                SetInitializationParameters( nameof(TechnologyFilter), listVM );
                ParametersInitializationDone = true;

                return Task.CompletedTask;
            }

            public override async Task InitializeAsync()
            {
                await base.InitializeAsync();
                Initialize();
            }

            private void Initialize()
            {
                // Fills the list that the WarehouseId dropdown binds to by name. It runs only
                // after the base initialization has finished.
                Warehouses = VendoDictionaries.GetWarehouses().Cast<Warehouse >().ToList();
            }
        }

        #endregion

        #region Fields

        private bool _initializedOnViewCreating;

        #endregion

        #region Properties

        private bool CanUseFilters { get; set; }

        public override bool PersistListSettings => true;

        #endregion

        public TechnologiesVM() : base(true)
        {
        }

        public override string ToString()
        {
            return FX._T("Technologie");
        }


        public async Task InitializeAsync()
        {
            // Must be set before ReInitializeFilters, which creates a filter only when this is
            // true; when offline, no filter is created here.
            CanUseFilters = VendoAppContext.IsOnline;

            IsMultipleSelectMode = true;

            await ReInitializeFilters();
            await ReinitializeItems();

            // Enter opens the focused technology by its key and refreshes the list once that view
            // returns.
            EnterAction = async () =>
            {
                await VendoEntityUIManager.ShowAsync<Technology>(FocusedItemKey);
                TryRefresh(true);
            };
        }


        private Task ReinitializeItems()
        {
            var repo = VendoUnitOfWork.Instance.GetRepository<ITechnologyRepository>();
            // The repository is resolved once and captured. On every load the query casts
            // Filter.Filter to TechnologyFilter, passing null when there is no filter, and each
            // returned row is wrapped in a TechnologyListItemVM.
            Items = new ReportSource<TechnologyListItem, TechnologyListItemVM>(x => repo.List((TechnologyFilter)Filter?.Filter, x), x => new TechnologyListItemVM(x));

            return Task.CompletedTask;
        }

        public override async Task ReInitializeFilters()
        {
            if ( CanUseFilters )
            {
                Filter = await VendoAsyncClassFactory.Create<FilterVM>(async x => await x.SetInitializationParameters(this));
                // Copying the handler to a local before the null check means the invoke cannot see
                // a handler list that became null in between.
                var filterCreated = FilterCreated;
                if ( filterCreated != null )
                    await filterCreated.Invoke(this, EventArgs.Empty);
            }
        }


    }
}
