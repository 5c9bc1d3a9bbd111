/*
 * Selection dialog listing DisplayVM items with optional multiple selection and text search.
 * Setting SearchFilter calls ApplyFilter, which snapshots the full list on first use and cancels
 * any pending search. It then either restores every item or, after a 750 ms pause, matches items
 * by Display and Tags in the background and posts the result back to the UI. Select closes the
 * dialog, reporting whether a row is focused. Accept is shown only when multiple selection is
 * allowed and rows are selected. The constructor moves focus to the search box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using static ELMEVEX.ComponentModel.TreeRelationObject;
using Allaren.Framework;
using Allaren.UI.Annotations;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    [UIController]
    public class SelectDisplayVM<T> : AllarenBaseVM where T : DisplayVM
    {
        #region Fields

        private ChildCollection<T> _items;
        bool m_allowMultiple = false;
        /// <summary>
        /// Snapshot taken at the first filter, and every filter rebuilds Items from it. Items added
        /// to Items afterwards are not part of it.
        /// </summary>
        protected IList<T> m_originalItems = null;

        private string _searchFilter;
        /// <summary>
        /// Token source of the latest delayed search; each new filter cancels the previous one so
        /// its stale results are dropped.
        /// </summary>
        System.Threading.CancellationTokenSource m_searchTokenSource;
        #endregion


        #region Properties

        [UIBrowsable(false)]
        public string ActiveMember { get; set; }

        protected void ApplyFilter(bool withDelay = true)
        {
            if (m_originalItems == null)
                m_originalItems = Items.ToList();

            // Cancelling before both branches means clearing the filter also discards a search
            // still waiting to run.
            if (m_searchTokenSource != null)
                m_searchTokenSource.Cancel();

            if (String.IsNullOrWhiteSpace(this._searchFilter))
            {
                this.Items.Clear();

                foreach (var item in this.m_originalItems)
                    this.Items.Add(item);
            }
            else
            {
                m_searchTokenSource = new CancellationTokenSource();

                var cancellationToken = m_searchTokenSource.Token;

                void filterItems()
                {
                    var filter = FilterBuildHelper.CreateFilter(this._searchFilter ?? String.Empty, true);

                    // An item matches when the filter accepts either its Display or its Tags, with
                    // null treated as empty text.
                    var mathingItems = m_originalItems.Where(x => filter(x.Display ?? "") || filter(x.Tags ?? "")).ToList();

                    void showItems()
                    {
                        this.Items.Clear();
                        mathingItems.ForEach(x => this.Items.Add(x));

                        // An empty property name conventionally signals that all properties
                        // changed, so bound views re-read everything.
                        this.CallPropertyChanged("");
                    }

                    if (withDelay)
                    {
                        // The cancellation check is repeated inside the post, since a newer search
                        // may start while this one is filtering.
                        AllarenUIManager.Post(this, 1, () =>
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return;

                            showItems();
                        });
                    }
                    else
                        showItems();
                }

                if (withDelay)
                {
                    AllarenTaskManager.Run(async () =>
                    {
                        // Debounce: typing "ab" then "abc" within 750 ms cancels the first search,
                        // so only "abc" is filtered.
                        await Task.Delay(750).ConfigureAwait(false);

                        if (cancellationToken.IsCancellationRequested)
                            return;

                        filterItems();

                    }, cancellationToken);

                    return;
                }

                // Without delay, filtering and updating Items happen synchronously on the caller.
                filterItems();
            }
        }

        #endregion

        #region Properties (ui bind)

        [UILayout(0)]
        [UILabel(Show = false)]
        [UISearch(TargetProperty = nameof(Items))]
        public string SearchFilter
        {
            get => _searchFilter;
            set
            {
                // The setter always uses the delayed path, so typing is debounced.
                if (this.SetValue(ref _searchFilter, value, nameof(SearchFilter)))
                    ApplyFilter();
            }
        }
        [UIBrowsable(false)]
        public bool SearchFilterCanRead { get; }
        [UIBrowsable(false)]
        public T FocusedRow { get; set; }
        [UIBrowsable(false)]
        public IList SelectedRows { get; set; }
        /// <summary>
        /// Returns the selected rows if there are any, otherwise a one-element list with
        /// FocusedRow, which holds null when nothing is focused.
        /// </summary>
        [UIBrowsable(false)]
        public IList<T> SelectedFocusedItems => SelectedRows?.Count > 0
            ? SelectedRows.Cast<T>().ToList()
            : new List<T> { FocusedRow };


        [UILayout(1)]
        [UIList(ViewType = UIListViewType.Default, ShowFind = true, ShowMenu = false, ReadOnly = true,
            FocusedItemProperty = nameof(FocusedRow), SelectedItemsProperty = nameof(SelectedRows),
            EnterCommand = nameof(Select), SelectMode = UIListSelectMode.RowSelectCheckBox, GroupMember = nameof(DisplayVM.Group))]
        public IList<T> Items => GetOrCreateChildCollection(ref _items);

        #endregion


        #region Constructor

        public SelectDisplayVM(bool allowMultiple = false, bool enableFilter = false)
        {
            this.SearchFilterCanRead = enableFilter;

            this.m_allowMultiple = allowMultiple;

            this.FocusSearch();
        }

        #endregion

        #region Methods

        [UIBrowsable(false)]
        public virtual Task<IUICommandResult> Select()
        {
            // Requests close with true only when a row is focused.
            return Task.FromResult((IUICommandResult)UICommand.RequestClose(FocusedRow != null));
        }

        [DisplayName("Wybierz")]
        [UIIcon(typeof(Allaren.AppIcons), "Ok")]
        public virtual void Accept()
        {
        }
        public virtual IUICommandStatus CanAccept()
        {
            // Single-selection dialogs hide Accept entirely and rely on Select instead.
            if (m_allowMultiple && SelectedRows?.Count > 0)
                return UICommandStatus.Available;

            return UICommandStatus.UnavailableHidden;
        }

        public void FocusSearch()
        {
            this.ActiveMember = nameof(SearchFilter);

            // ActiveMember changes at once, but its change notification is posted through the UI
            // manager, including when called from the constructor.
            AllarenUIManager.Post(this, 1, () =>
            {
                this.CallPropertyChanged(nameof(ActiveMember));
            });
        }

        #endregion


        #region Object

        public override string ToString()
        {
            return NetTranslationsHelper._TX("Wybór");
        }

        #endregion
    }

    /// <summary>
    /// Non-generic form for plain DisplayVM items, passing both flags through unchanged.
    /// </summary>
    public class SelectDisplayVM : SelectDisplayVM<DisplayVM>
    {
        public SelectDisplayVM(bool allowMultiple = false, bool enableFilter = false) : base(allowMultiple, enableFilter)
        {
        }
    }
}
