/*
 * Builds the article list screen. The constructor chooses a row type and data source from the
 * context it receives. With a document or client, rows show both prices, and a destination
 * warehouse adds a second quantity. Without either, the plain row is used, and the warehouse may
 * fall back to a configured default. Every source calls ArticleRepository.GetArticleList with the
 * context ids, the argument supplied by ReportSource and the current filter model. The nested
 * FilterVM maps UI fields onto an ArticleListFilter, and its kind choices depend on the document
 * kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models.Articles;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Resources;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using DictionaryVM = TalteZa.UI.ViewModels.DictionaryVM;

namespace TalteZa.Modules.Articles.ViewModels
{
    [UIController(typeof(ArticlesController))]
    public sealed class ArticlesVM : ListVM
    {
        public ArticlesVM((int Id, EDocumentKind Kind)? document = null, int? clientId = null, int? warehouseId = null, int? destinationWarehouseId = null) : base(true)
        {
            // Either a document or a client alone is enough to switch to the price-showing rows.
            if (document != null || clientId != null)
            {
                if (destinationWarehouseId == null)
                {
                    // Filter is read inside the lambda, only when the source calls it. Filter is
                    // assigned later in this constructor, so it must be set before the source
                    // first loads.
                    Items = new ReportSource<ArticleListItemModel, ArticlesItemWithPricesVM>(x => UnitOfWork.Instance.ArticleRepository.GetArticleList(document, clientId, warehouseId, destinationWarehouseId, x, ((FilterVM)Filter).Model), x => new ArticlesItemWithPricesVM(x));
                }
                else
                {
                    Items = new ReportSource<ArticleListItemModel, ArticlesItemWithPricesTwoWarehousesVM>(x => UnitOfWork.Instance.ArticleRepository.GetArticleList(document, clientId, warehouseId, destinationWarehouseId, x, ((FilterVM)Filter).Model), x => new ArticlesItemWithPricesTwoWarehousesVM(x));
                }
            }
            else
            {
                // The settings fallback applies only in this no-context branch and only when no
                // warehouse was passed in. Otherwise a null warehouseId reaches the repository as
                // is.
                if (warehouseId == null && SettingsManager.Current.ArticlesListMagazineState == TalteZaArticlesListMagazineState.DefaultTraderMagazine)
                {
                    warehouseId = SettingsManager.Current.WarehouseId;
                }

                // Document, client and destination warehouse are passed as null here, so only
                // warehouseId and the filter narrow the list.
                Items = new ReportSource<ArticleListItemModel, ArticlesItemVM>(x => UnitOfWork.Instance.ArticleRepository.GetArticleList(null, null, warehouseId, null, x, ((FilterVM)Filter).Model), x => new ArticlesItemVM(x));
            }

            // A document kind yields a filter named per kind, e.g. a kind whose integer value is 3
            // gives "ArticlesFilter_DocumentContext_3". Without one, the shared name
            // "ArticleFilter" is used.
            Filter = FilterVM.CrateArticlesFilterVMForList(this, document?.Kind);

            EnterAction = ()
                =>
            {
                // Opens the card of the focused article; the callback hands Refresh to WhenNotNull
                // on the value the card reports back.
                CardManager.ShowCard<Article>(FocusedItemKey, x =>
                {
                    x.WhenNotNull(Refresh);
                });
            };
        }

        public override string ToString()
        {
            return Names.Articles;
        }

        private class FilterVM : TalteZa.UI.ViewModels.FilterVM<ArticleListFilter>
        {
            /// <summary>
            /// Null for the list-wide filter. It sets the starting Kind in CreateModel and limits
            /// the choices in SupportedArticleKinds.
            /// </summary>
            private EDocumentKind? _documentKind;

            [UILayout(0)]
            [UIVendoDictionary(DbDictionaryType.ArticleGroupI, supportsFilter: SupportsDbDictionarySearchFilter.FromDbType)]
            public int? Group1
            {
                get => Model.Group1;
                // Each setter passes SetValue the property name, a getter and a setter over Model,
                // so the value lives in the ArticleListFilter, not in this class.
                set => SetValue(nameof(Group1), () => Model.Group1, x => Model.Group1 = x, value);
            }

            [UILayout(1)]
            [UIVendoDictionary(DbDictionaryType.ArticleGroupII, supportsFilter: SupportsDbDictionarySearchFilter.FromDbType)]
            public int? Group2
            {
                get => Model.Group2;
                set => SetValue(nameof(Group2), () => Model.Group2, x => Model.Group2 = x, value);
            }

            [UILayout(2)]
            [UILookup("SupportedArticleKinds", DataSourceSelectedItemMember = "FocusedItem", DisplayMember = "Display", ValueMember = "Key", ItemLookupType = typeof(ArticleKindsLookup))]
            public int? Kind
            {
                get => Model.Kind;
                set => SetValue(nameof(Kind), () => Model.Kind, x => Model.Kind = x, value);
            }

            [UIBrowsable(false)]
            public DictionaryVM SupportedArticleKinds => new DictionaryVM(new ArticleKindsLookup(_documentKind).Items, false);

            [UILayout(3)]
            public bool ShowZeroStates
            {
                get => Model.ShowZeroStates;
                set => SetValue(nameof(ShowZeroStates), () => Model.ShowZeroStates, x => Model.ShowZeroStates = x, value);
            }

            public FilterVM() : base("ArticleFilter")
            {
            }

            private FilterVM(string name, EDocumentKind? documentKind = null) : base(name)
            {
                this._documentKind = documentKind;
            }

            /// <summary>
            /// Kind becomes null here even in a Cost context, where CreateModel starts it at 2.
            /// </summary>
            protected override void ClearCore()
            {
                Group1 = null;
                Group2 = null;
                Kind = null;
                ShowZeroStates = false;
            }

            protected override ArticleListFilter CreateModel()
            {
                // Only a Cost document kind presets Kind, to 2; every other context starts with no
                // kind restriction.
                var filterModel = new ArticleListFilter
                {
                    Kind = _documentKind == EDocumentKind.Cost
                        ? 2
                        : (int?)null
                };

                return filterModel;
            }

            public static FilterVM CrateArticlesFilterVMForList(ArticlesVM vm, EDocumentKind? documentKind)
            {
                if (documentKind != null)
                {
                    // The null check above makes GetValueOrDefault return the real kind.
                    return new FilterVM("ArticlesFilter_DocumentContext_" + (int)documentKind.GetValueOrDefault(), documentKind);
                }
                return new FilterVM();
            }

            private class ArticleKindsLookup : IItemLookup
            {
                public System.Collections.ObjectModel.ReadOnlyCollection<DisplayVM> Items { get; }

                public ArticleKindsLookup() : this(null)
                {
                }

                public ArticleKindsLookup(EDocumentKind? documentKind)
                {
                    // The items are built once, in the order GetSupportedKinds yields them. Each
                    // pairs the kind's integer value with its name.
                    Items = ArticleHelper.GetSupportedKinds(documentKind)
                        .Select(x => new DisplayVM((int)x, ArticleHelper.GetKindName(x)))
                        .ToList().AsReadOnly();
                }

                public IList<object> Lookup(IList<object> keys)
                {
                    // Keys not found among Items are skipped, and the result follows Items' order,
                    // not the order of keys. Matching uses keys.Contains on the boxed Key, so a
                    // key must compare equal to it.
                    return Items
                        .Where(x => keys.Contains(x.Key))
                        .Cast<object>()
                        .ToList();
                }
            }
        }
    }
}
