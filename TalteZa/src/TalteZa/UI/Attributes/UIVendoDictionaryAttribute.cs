/*
 * Turns a property into a lookup over one database dictionary. The constructor builds a single
 * DictionaryVM that loads the dictionary's entries once, sorted by display name. GetDataSource
 * returns that same view model on every call, and each ItemLookup reads its full item list. The
 * chosen row comes back through FocusedRow, with Key as the value and Display as the text. Typing
 * in the search bar rebuilds the visible Items from the full list.
 */
using FenraNix.UI.Controls.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Collections;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIVendoDictionaryAttribute : UILookupAttribute
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so the data source and every lookup
        /// share one item list and one search state.
        /// </summary>
        private DictionaryVM m_view;

        public UIVendoDictionaryAttribute(DbDictionaryType dbType, bool canClear = false, SupportsDbDictionarySearchFilter supportsFilter = SupportsDbDictionarySearchFilter.FromDbType)
        {
            m_view = new DictionaryVM(dbType, canClear, supportsFilter);
            // These names bind to DictionaryVM.FocusedRow and to the Key and Display properties of
            // its DisplayVM rows.
            DataSourceSelectedItemMember = "FocusedRow";
            ValueMember = "Key";
            DisplayMember = "Display";
        }

        public override object GetDataSource()
        {
            return m_view;
        }

        public override IItemLookup GetItemLookup()
        {
            // Each call makes a new ItemLookup, but all of them wrap the same m_view.
            return new ItemLookup(m_view);
        }

        class ItemLookup : IItemLookup
        {
            private readonly DictionaryVM m_view;

            public ItemLookup(DictionaryVM view)
            {
                Guard.ArgumentNotNull(view, "view");

                m_view = view;
            }

            public IList<object> Lookup(IList<object> keys)
            {
                // This searches AllItems rather than Items, so a key still resolves while the
                // search hides its row. Results come in dictionary order (by Display), not in key
                // order, and keys that are not found are dropped. Keys are compared with Equals,
                // so a key must have the same type as the row's Key.
                return m_view.AllItems.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
            }
        }

        class VendoDictionaryVM : DictionaryVM
        {
            public VendoDictionaryVM(DbDictionaryType dbType, bool canClear = false, SupportsDbDictionarySearchFilter supportsFilter = SupportsDbDictionarySearchFilter.FromDbType)
                : base(dbType, canClear, supportsFilter)
            {
            }

        }

        /// <summary>
        /// The picker shown for the dictionary: a search bar in row 0 and a read-only list in row
        /// 1.
        /// </summary>
        [UIController]
        [UIView(ActiveMemberProperty = "ActiveMember")]
        [UINavigationMenu(nameof(Clear))]
        class DictionaryVM : TalteZaVM
        {
            private readonly DbDictionaryType m_dbType;
            /// <summary>
            /// Read only by CanClear.
            /// </summary>
            private readonly bool m_canClear;

            [UIBrowsable(false)]
            public string ActiveMember { get; set; }

            [UIBrowsable(false)]
            public DisplayVM FocusedRow { get; set; }

            /// <summary>
            /// The visible list. It is created on first access through GetOrCreateChildCollection
            /// and refilled by SearchFilter.
            /// </summary>
            [UILayout(Row = 1)]
            [UIList(ShowFind = true, ShowMenu = false, ReadOnly = true, FocusedRowProperty = nameof(FocusedRow), EnterCommand = nameof(Enter))]
            public IList<DisplayVM> Items => GetOrCreateChildCollection(ref _items);

            /// <summary>
            /// The full sorted list. It is built in the constructor and not changed afterwards.
            /// </summary>
            private readonly IList<DisplayVM> m_items;

            internal IList<DisplayVM> AllItems => m_items;

            private string _searchFilter;

            [UILayout(Row = 0)]
            [UILabel(Show = false)]
            [UIAccess("SupportsSearchFilter")]
            [UIEditor(typeof(ISearchBarControl), "Value")]
            public string SearchFilter
            {
                get { return _searchFilter; }
                set
                {
                    // SetValue returns false when the text is unchanged, so setting the same text
                    // twice does not rebuild the list.
                    if (SetValue(ref _searchFilter, value))
                    {
                        Func<string, bool> filter = FilterBuildHelper.CreateFilter(_searchFilter ?? string.Empty, true);
                        // A row matches on its Display or on its Tags; null text on either side
                        // counts as empty.
                        var filtered = m_items.Where(x => filter(x.Display ?? string.Empty) || filter(x.Tags ?? string.Empty));

                        // Clearing and re-adding from m_items keeps the sorted order in every
                        // filtered result.
                        Items.Clear();
                        Items.AddRange(filtered);
                    }
                }
            }

            [UIBrowsable(false)]
            public bool SupportsSearchFilter { get; }

            private TreeRelationObject.ChildCollection<DisplayVM> _items;

            public DictionaryVM(DbDictionaryType dbType, bool canClear = false, SupportsDbDictionarySearchFilter supportsFilter = SupportsDbDictionarySearchFilter.FromDbType)
            {
                m_canClear = canClear;
                m_dbType = dbType;
                // Id becomes Key and Name becomes Display. Tags holds Code only for entries that
                // implement IBasicData, otherwise it is null.
                m_items = DbDictionaries.GetDictionaryByType(dbType)
                    .Select(x => new DisplayVM(x.Id, x.Name) { Tags = (x as IBasicData)?.Code }).OrderBy(x => x.Display).ToList();

                // Yes turns search on. FromDbType turns it on only for Employee, so for example
                // Currency with FromDbType has no search.
                SupportsSearchFilter = supportsFilter == SupportsDbDictionarySearchFilter.Yes || (supportsFilter == SupportsDbDictionarySearchFilter.FromDbType && dbType == DbDictionaryType.Employee);

                // The list starts unfiltered; _searchFilter is still null here.
                Items.AddRange(m_items);

                FocusSearch();
            }

            [UIBrowsable(false)]
            [UIAction(Behavior = UIActionBehavior.InvokeMethod | UIActionBehavior.InvokeOnFocusedRow | UIActionBehavior.CloseView)]
            public void Enter()
            {
                //Nic nie rób. Parametry zdefiniowane w powyższym atrybucie powodują że na liście pozycji
                //generowana jest dyskretna komenda do wyboru pozycji po najechaniu na nią i naciśnięciu enter.
            }

            [UIAction(Behavior = UIActionBehavior.InvokeMethod | UIActionBehavior.InvokeOnFocusedRow | UIActionBehavior.CloseView)]
            [UIIcon(typeof(AppIcons), nameof(AppIcons.Clear))]
            public void Clear()
            {
                // Clears the selected-item member named in the attribute's constructor before the
                // action's flags close the view.
                FocusedRow = null;
            }

            public IUICommandStatus CanClear()
            {
                // Hides Clear unless the attribute was built with canClear true.
                if (!m_canClear)
                    return UICommandStatus.UnavailableHiddenStatus;

                return UICommandStatus.AvailableStatus;
            }

            [UIBrowsable(false)]
            public void FocusSearch()
            {
                // ActiveMember is an auto-property, so assigning it raises nothing. The posted
                // CallPropertyChanged raises the change afterwards, which lets this run from the
                // constructor.
                ActiveMember = nameof(SearchFilter);
                UIManager.Post(this, 1, () => CallPropertyChanged(nameof(ActiveMember)));
            }

            public override string ToString()
            {
                // Gives the dialog title. Each article group type and each price group type shares
                // one title, and any type not listed gets null.
                switch (m_dbType)
                {
                    case DbDictionaryType.PaymentForm:                       
                        return Names.SelectPaymentForm;

                    case DbDictionaryType.Currency:
                        return Names.SelectCurrency;

                    case DbDictionaryType.EventKind:
                        return Names.SelectEventKind;

                    case DbDictionaryType.Country:
                        return Names.SelectCountry;
                                                                    
                    case DbDictionaryType.Warehouse:
                        return Names.SelectWarehouse;

                    case DbDictionaryType.Employee:
                        return Names.SelectEmployee;

                    case DbDictionaryType.Branch:
                        return Names.SelectBranch;
                    
                    case DbDictionaryType.StateOrProvince:
                        return Names.SelectRegion;
                        
                    case DbDictionaryType.ArticleGroupI:
                    case DbDictionaryType.ArticleGroupII:                        
                        return Names.SelectArticleGroup;

                    case DbDictionaryType.Unit:
                        return Names.SelectUnit;

                    case DbDictionaryType.ClientPriceGroup:
                    case DbDictionaryType.DocumentPriceGroup:
                        return Names.SelectPriceGroup;

                    default:
                        return null;
                }
            }
        }
    }
}
