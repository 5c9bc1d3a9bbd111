/*
 * A Xamarin.Forms list that shows DataSource through recycled DynamicCells. Each cell wraps its
 * item view in a SwipeCellView, which handles swipe commands and selection colouring. Assigning
 * DataSource or GroupMember calls Recreate, which loads server-mode sources on a background task
 * and other sources inline. EndLoad then builds optional groups, clears the selection and passes
 * the data to ItemsSource through a single reused DataSourceProxy, and EndRefreshScroll ends the
 * refresh indicator and restores the scroll position. Touch gestures arrive through
 * IControlWithTouchGestures: a tap focuses an item and raises ItemClick, a long tap drives select
 * mode, and a horizontal pan slides a cell to reveal command buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.XamForms.Utils;
using Xamarin.Forms;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;

namespace FenraNix.UI.XamForms.Controls.Grids
{
    using Thickness = Xamarin.Forms.Thickness;
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public partial class ListViewControl : ListView, IListBaseControl, IControlWithTouchGestures
    {
        #region Fields

        /// <summary>
        /// One shared template for every data source; the actual item views are built lazily inside
        /// each DynamicCell.
        /// </summary>
        private static readonly DataTemplate s_template = new DataTemplate(typeof(DynamicCell));
        /// <summary>
        /// Updated from Scrolled events and captured by Recreate, so a reload can restore the
        /// vertical offset when no item position is found.
        /// </summary>
        public static readonly BindableProperty ScrollPositionYProperty = BindableProperty.Create("ScrollPositionY", typeof(double), typeof(ListView), 0.0, BindingMode.OneWay);
        /// <summary>
        /// Cell of the latest selection change; single selection uses it to recolour the previously
        /// selected cell.
        /// </summary>
        private SwipeCellView m_lastSelected;
        /// <summary>
        /// Selected data items in the order they were selected; every load clears them.
        /// </summary>
        private readonly List<object> m_selectedItems;
        /// <summary>
        /// Created on the first read of SelectedRows and wraps m_selectedItems, so it always
        /// reflects later changes.
        /// </summary>
        private System.Collections.IList m_selectedItemsReadOnly;
        /// <summary>
        /// Backing field for FocusedItem. The gesture handlers write it directly and raise
        /// FocusedItemChanged themselves.
        /// </summary>
        private object m_focusedRow;
        private object _dataSource;
        /// <summary>
        /// Incremented by every Recreate. A background load publishes its result only if no newer
        /// Recreate has started in the meantime.
        /// </summary>
        private int m_recreateLoadCount;
        private string _groupMember;

        public event EventHandler DataSourceChanged;
        public event EventHandler<FenraNix.UI.Controls.UIItemEventArgs> ItemClick;
        public event EventHandler FocusedItemChanged;
        public event EventHandler SelectedRowsChanged;

        #endregion
        #region Properties

        public FenraNix.UI.Controls.IControlVisualController VisualController { get; }
        /// <summary>
        /// Source of the commands that SwipeCellView.GetSwipeView puts on the swipe panels.
        /// </summary>
        public FenraNix.UI.Controls.Menus.ContextMenuSource ItemMenu { get; set; }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                // The RefreshRequested subscription moves from the old source to the new one, so a
                // replaced source no longer triggers refreshes of this list.
                if (_dataSource != value)
                {
                    if (_dataSource is FenraNix.UI.Components.IDataSourceWithRefreshRequest prevDataSourceWithRefresh)
                        prevDataSourceWithRefresh.RefreshRequested -= OnRefreshRequested;

                    _dataSource = value;

                    if (_dataSource is FenraNix.UI.Components.IDataSourceWithRefreshRequest dataSourceWithRefresh)
                        dataSourceWithRefresh.RefreshRequested += OnRefreshRequested;

                    Recreate();
                    DataSourceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The loaded, ungrouped list; DynamicCell reads it when it builds an item template.
        /// </summary>
        private System.Collections.IList ActiveDataSource { get; set; }

        public object FocusedItem
        {
            get => m_focusedRow;
            set
            {
                if (!Equals(m_focusedRow, value))
                {
                    m_focusedRow = value;
                    FocusedItemChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public System.Collections.IList SelectedRows
        {
            get
            {
                if (m_selectedItemsReadOnly == null)
                    m_selectedItemsReadOnly = new ReadOnlyCollection<object>(m_selectedItems);
                return m_selectedItemsReadOnly;
            }
            set { }
        }

        public FenraNix.UI.Components.IDataState ModelState { get; set; }
        public bool ColumnHeadersVisible { get; set; }
        public bool FindPanelVisible { get; set; }
        public string FindFilterText { get; set; }

        public bool ReadOnly { get => true; set { } }
        public bool AllowEditItems { get => false; set { } }
        public bool AllowEditCollection { get => false; set { } }

        public object Tag { get; set; }

        /// <summary>
        /// Select mode starts with the first long tap. It ends when the last selected item is
        /// deselected or a reload clears the selection.
        /// </summary>
        public bool IsSelectMode => AllowSelect && m_selectedItems.Count > 0;
        public bool AllowSelect { get; set; }
        public bool MultiSelect { get; set; }
        public string GroupMember
        {
            get => _groupMember;
            set
            {
                if (_groupMember == value)
                    return;
                _groupMember = value;
                // Setting grouping before any source exists does nothing more; the work happens
                // when DataSource is assigned.
                if (DataSource != null)
                    Recreate();
            }
        }

        public double ScrollPositionY
        {
            get => (double)GetValue(ScrollPositionYProperty);
            set => SetValue(ScrollPositionYProperty, value);
        }

        public FenraNix.UI.Components.Styles.IItemStateStyleProvider ItemStateStyleProvider { get; set; }

        #endregion

        /// <summary>
        /// With RecycleElement, cells are reused for different items. That is why
        /// DynamicCell.RefreshData resets bindings, translation and colour on every reuse.
        /// </summary>
        public ListViewControl() : base(ListViewCachingStrategy.RecycleElement)
        {
            m_selectedItems = new List<object>();

            VisualController = new XamFormsControlInfo(this);
            Footer = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Keeps ScrollPositionY in step with scrolling, so Recreate can save the current
            // offset.
            Scrolled += (s, e) => ScrollPositionY = e.ScrollY;
        }

        public void RefreshItems()
        {
        }

        /// <summary>
        /// Ignored while a refresh is already showing. Otherwise the pull-to-refresh indicator
        /// starts, which runs the RefreshCommand that EndLoad set, i.e. Recreate in refreshing
        /// mode.
        /// </summary>
        private void OnRefreshRequested(object sender, EventArgs e)
        {
            if (IsRefreshing)
                return;

            BeginRefresh();
        }
        private void Recreate()
        {
            // Generated item views can differ in height, so rows size themselves.
            HasUnevenRows = true;

            var dataSource = DataSource;
            // Only server-mode sources start unloaded. The posted callback reads loaded by
            // reference, so if the background load finishes within the 20 ms delay, the indicator
            // is skipped. When this Recreate comes from a refresh, the indicator is already
            // showing and nothing is posted.
            var loaded = !(dataSource is FenraNix.UI.Components.IServerModeDataSource);
            var refreshing = IsRefreshing;
            if (!refreshing)
                UIManager.Post(this, 20, () =>
                {
                    if (!loaded)
                    {
                        // RefreshCommand is detached while BeginRefresh runs, so showing the
                        // indicator does not start another Recreate.
                        var c = RefreshCommand;
                        RefreshCommand = null;
                        BeginRefresh();
                        RefreshCommand = c;
                    }
                });

            // Captured before the reload so that EndRefreshScroll can put the list back where it
            // was.
            var scrollPositionY = ScrollPositionY;

            //
            if (dataSource is FenraNix.UI.Components.IServerModeDataSource)
            {
                UITaskFactory.Run(() =>
                {
                    // Get last selected item
                    var searchKey = FocusedItem;
                    // The focused item becomes the search key, so a position-aware source can
                    // report where that item lies in the new data.
                    if (dataSource is FenraNix.UI.Components.IServerModeDataSourceWithPositionLookup persistentServerModeDataSource)
                        persistentServerModeDataSource.SearchKey = searchKey;

                    // The source is asked to refresh before loading only when this Recreate came
                    // from pull-to-refresh.
                    if (refreshing && dataSource is FenraNix.UI.Components.IRefreshableDataSource refreshableDataSource)
                        refreshableDataSource.Refresh();

                    //
                    int? position = null;

                    //
                    var loadCount = Interlocked.Increment(ref m_recreateLoadCount);
                    // Load replaces dataSource with the loaded list. The position comes from the
                    // source's own lookup, or else from a scan of the list for the focused item.
                    try
                    {
                        dataSource = ((FenraNix.UI.Components.IServerModeDataSource)dataSource).Load();

                        //
                        position = (dataSource as FenraNix.UI.Components.IServerModeDataSourceWithPositionLookup)?.SearchResultPosition;
                        if (position == null && searchKey != null)
                        {
                            var list = dataSource as System.Collections.IList;
                            if (list != null)
                                position = FenraNix.Utils.DataSourceHelper.FastIndexOf(list, searchKey, -1);
                        }
                    }
                    catch
                    {
                        // The exception still propagates out of the task, but the finally block
                        // then posts EndLoad with a null source, which empties the list.
                        dataSource = null;
                        throw;
                    }
                    finally
                    {
                        loaded = true;
                        // Example: two quick Recreates take counts 1 and 2. When the first load
                        // finishes, the counter already reads 2, so only the second load posts
                        // EndLoad.
                        if (loadCount == m_recreateLoadCount)
                            UIManager.Post(this, () => EndLoad(dataSource, position, scrollPositionY));
                    }
                });
            }
            else
            {
                if (refreshing && dataSource is FenraNix.UI.Components.IRefreshableDataSource refreshableDataSource)
                    refreshableDataSource.Refresh();

                // Bumped so that a server-mode load still running from an earlier Recreate does
                // not overwrite this inline result.
                Interlocked.Increment(ref m_recreateLoadCount);
                EndLoad(dataSource, null, scrollPositionY);
            }
        }
        private void EndLoad(object dataSource, int? position, double scrollPositionY)
        {
            var selectedItemsChanged = false;
            try
            {
                // A null source keeps whatever ItemTemplate is already set.
                var t = dataSource != null ? CreateItemTemplate(dataSource) : null;
                if (t != null)
                {
                        ItemTemplate = t;
                }

                //
                System.Collections.IList groupSource;
                // Without GroupMember the list is shown flat; with one, it is grouped by that
                // member of the item type.
                if (string.IsNullOrEmpty(GroupMember))
                {
                    IsGroupingEnabled = false;
                    groupSource = dataSource as System.Collections.IList;
                }
                else
                {
                    groupSource = CreateGroupDataSource(dataSource, GroupMember);
                    IsGroupingEnabled = groupSource != null;
                    GroupDisplayBinding = new Binding("Display");
                    GroupHeaderTemplate = new DataTemplate(() =>
                    {
                        // Header colours follow the current background. A light background
                        // (luminosity above 0.5) gets primary-coloured bold text on a light fill;
                        // otherwise the secondary text colour is used on a dark fill.
                        var backgroundColor = XamFormsTypesConverter.ToColor(FenraNix.UI.Styles.UIStyleManager.BackgroundColor);

                        
                        var label = new Label
                        {
                            FontAttributes = FontAttributes.Bold,
                            TextColor = backgroundColor.Luminosity > 0.5 ? XamFormsTypesConverter.ToColor(UIColors.Primary) : XamFormsTypesConverter.ToColor(FenraNix.UI.Styles.UIStyleManager.SecondaryTextColor),
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Fill,
                        };
                        if (backgroundColor.Luminosity < 0.5)
                            label.BackgroundColor = Color.FromRgb(75, 75, 75);
                        else
                            label.BackgroundColor = Color.FromRgb(225, 225, 225);
                        label.SetBinding(Label.TextProperty, "Display");
                        return new ViewCell { View = label };
                    });

                    // If the member was not found, grouping stays off and the plain list is shown.
                    groupSource ??= dataSource as System.Collections.IList;
                }

                //
                selectedItemsChanged = m_selectedItems.Count > 0;
                // A new data set drops the whole selection. SelectedRowsChanged is raised in the
                // finally block only if something was selected before.
                m_selectedItems.Clear();
                ActiveDataSource = dataSource as System.Collections.IList;

                // The same proxy instance is reused after the first load, so later loads swap its
                // inner list instead of replacing ItemsSource.
                var dataSourceProxy = ItemsSource as DataSourceProxy ?? new DataSourceProxy();
                dataSourceProxy.DataSource = groupSource;

                // Swapping the inner list already sends Reset. The explicit Refresh covers a
                // reload that returns the same list instance, which the proxy's reference check
                // would otherwise ignore.
                if (!(ItemsSource is DataSourceProxy))
                    ItemsSource = dataSourceProxy;
                else
                    dataSourceProxy.Refresh();

                //
                IsPullToRefreshEnabled = dataSource is FenraNix.UI.Components.IRefreshableDataSource;
                // Pull-to-refresh is offered only for refreshable sources. It reruns Recreate,
                // which sees IsRefreshing and calls Refresh on the source.
                RefreshCommand = new Command(Recreate);
            }
            finally
            {
                // Posted from finally, so the refresh indicator is ended and the scroll restored
                // even when building the view throws.
                UIManager.Post(this, 1, () => EndRefreshScroll(dataSource, position, scrollPositionY));
                if (selectedItemsChanged)
                    SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        private void EndRefreshScroll(object dataSource, int? position, double scrollPositionY)
        {
            // A found position above zero and inside the list scrolls that item to the centre.
            // Position zero, none, or out of range restores the saved ScrollPositionY instead.
            EndRefresh();

            // Scroll to last position
            if (position is > 0 and var p && dataSource is System.Collections.IList l && p < l.Count)
            {
                var searchResult = l[position.Value];
                ScrollTo(searchResult, ScrollToPosition.Center, false);
            }
            else
                ScrollPositionY = scrollPositionY;
        }
        /// <summary>The list's own item template (ListControlSettings.ItemTemplate), or null: the items' views come from their type.</summary>
        public FenraNix.UI.Design.ViewModels.UIWindowModel ItemViewModel { get; set; }

        /// <summary>
        /// Returns the shared DynamicCell template whatever the source is; the per-item layout is
        /// decided later in DynamicCell.RefreshData.
        /// </summary>
        private DataTemplate CreateItemTemplate(object dataSource)
        {
            return s_template;
        }
        private List<GroupModel> CreateGroupDataSource(object dataSource, string member)
        {
            // Returns null when the item type has no property with that name, which EndLoad treats
            // as no grouping.
            var p = TypeUtils.GetProperty(CollectionHelper.GetItemType(dataSource), member, false, false);
            if (p == null)
                return null;
            // Lazy lists are loaded fully first, because grouping enumerates every item.
            if (dataSource is FenraNix.UI.Components.ILazyList lazyList)
                lazyList.LoadAll(false);

            // Groups are ordered by key with the default comparer, and each group's Display is the
            // key's text. For example, items with Status A, B, A give group "A" with two items,
            // then group "B".
            var res = (from x in ((System.Collections.IEnumerable)dataSource).Cast<object>()
                    group x by p.GetValue(x)
                    into g
                    orderby g.Key
                    select g)
                .Select(g =>
                {
                    var group = new GroupModel { Display = g.Key?.ToString() };
                    group.AddRange(g);
                    return group;
                })
                .ToList();

            return res;
        }

        protected override void SetupContent(Cell content, int index)
        {
            base.SetupContent(content, index);
            var dataContext = content.BindingContext;
            // Only real data items reach RefreshData. Null contexts and Xamarin's
            // TemplatedItemsList contexts are skipped.
            if (dataContext is not null and not Xamarin.Forms.Internals.TemplatedItemsList<ItemsView<Cell>, Cell>)
            {
                if (content is DynamicCell dc)
                    dc.RefreshData(this, dataContext);
            }
        }

        // ReSharper disable InconsistentNaming
        void IControlWithTouchGestures.OnTap(VisualElement element)
        // ReSharper restore InconsistentNaming
        {
            var cell = (SwipeCellView)element;
            var item = cell.GetDataItem();

            // A tap on a swiped-open cell only closes it. In select mode a tap toggles selection
            // the same way a long tap does. Otherwise the tap focuses the item and raises
            // ItemClick.
            if (cell.Content.TranslationX != 0)
            {
                cell.CompleteTranslation(0, false);
            }
            else if (IsSelectMode)
                ((IControlWithTouchGestures)this).OnLongTap(cell);
            else
            {
                var focusedRowChanged = !Equals(m_focusedRow, item);
                m_focusedRow = item;

                if (focusedRowChanged)
                    FocusedItemChanged?.Invoke(this, EventArgs.Empty);

                var rowEnter = ItemClick;
                // The handler is copied first and raised through a posted callback, after the
                // focus change has been reported.
                if (rowEnter != null)
                    UIManager.Post(this, 1, () => rowEnter(this, new FenraNix.UI.Controls.UIItemEventArgs(item)));
            }
        }

        // ReSharper disable InconsistentNaming
        void IControlWithTouchGestures.OnLongTap(VisualElement element)
        // ReSharper restore InconsistentNaming
        {
            var cell = (SwipeCellView)element;
            var item = cell.GetDataItem();

            // A long tap also closes an open swipe first. With AllowSelect off it does nothing
            // else.
            if (cell.Content.TranslationX != 0)
            {
                cell.CompleteTranslation(0, false);
            }
            else if (!AllowSelect)
                return;
            else if (!IsSelectMode)
            {
                // The first long tap enters select mode by selecting this cell and focusing its
                // item. Both events are raised even if the focus was already on that item.
                m_lastSelected = cell;
                m_focusedRow = m_lastSelected.GetDataItem();
                SelectChange(m_lastSelected, true);

                FocusedItemChanged?.Invoke(this, EventArgs.Empty);
                SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // Toggle: an unselected item is added and a selected one removed. Focus moves to
                // the newly selected item, or on deselection to the latest remaining selected item
                // (null if none remain).
                var isSelected = !m_selectedItems.Contains(item);
                var focusedItem = isSelected ? item : m_selectedItems.LastOrDefault(x => !Equals(x, item));
                // Without MultiSelect, a new selection replaces the old one, and the previously
                // selected cell is recoloured as unselected.
                if (isSelected && !MultiSelect)
                {
                    m_selectedItems.Clear();
                    m_lastSelected?.RefreshColor(false);
                }

                var focusedRowChanged = !Equals(m_focusedRow, focusedItem);
                m_focusedRow = focusedItem;

                m_lastSelected = cell;
                SelectChange(cell, isSelected);

                if (focusedRowChanged)
                    FocusedItemChanged?.Invoke(this, EventArgs.Empty);
                SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // ReSharper disable InconsistentNaming
        void IControlWithTouchGestures.OnPanX(VisualElement element, bool? isDown, double offset)
        // ReSharper restore InconsistentNaming
        {
            // Swiping is off in select mode. A pan focuses the panned item. While the pan
            // continues (isDown true or null), the cell follows the offset; on release (false),
            // CompleteTranslation decides whether the cell snaps back, stays open or runs the
            // command.
            if (IsSelectMode)
                return;

            var cell = (SwipeCellView)element;
            var item = cell.GetDataItem();

            var focusedRowChanged = !Equals(m_focusedRow, item);
            m_focusedRow = item;

            if (focusedRowChanged)
                FocusedItemChanged?.Invoke(this, EventArgs.Empty);

            // Move
            if (isDown == false)
                cell.CompleteTranslation(offset, true);
            else
            {
                cell.PerformTranslation(offset);
            }
        }
        // ReSharper disable InconsistentNaming
        VisualElement IControlWithTouchGestures.GetTranslationElement(VisualElement element) => (element as SwipeCellView)?.Content;
        // ReSharper restore InconsistentNaming


        private void SelectChange(SwipeCellView cell, bool select)
        {
            // Adds or removes the cell's item and recolours the cell. It raises no events; the
            // callers do that.
            if (!select)
                m_selectedItems.Remove(cell.GetDataItem());
            else
                m_selectedItems.Add(cell.GetDataItem());

            cell.RefreshColor(select);
        }


        /// <summary>
        /// A view cell whose outer view is a fixed SwipeCellView. The generated UIView goes inside
        /// it as Content and is rebuilt only when the item's type changes.
        /// </summary>
        internal class DynamicCell : ViewCell
        {
            private FenraNix.UI.Design.Views.UIView _view;

            /// <summary>
            /// Setting a new UIView swaps only the SwipeCellView's Content, so the swipe panels and
            /// gestures stay on the outer cell.
            /// </summary>
            public new FenraNix.UI.Design.Views.UIView View
            {
                get => _view;
                set
                {
                    if (_view != value)
                    {
                        _view = value;
                        ((SwipeCellView)base.View).Content = (View)value.Content;
                    }
                }
            }
            public object DataItem { get; set; }

            public DynamicCell()
            {
                base.View = new SwipeCellView();
            }
            public void RefreshData(ListViewControl control, object dataContext)
            {
                // Reference check: recycling the cell onto the same item does nothing.
                if (DataItem == dataContext)
                    return;
                
                // A view is built on first use, and rebuilt when the item's runtime type differs
                // from the model type the current view was made for, so lists of mixed item types
                // get matching layouts.
                if (View == null || dataContext != null && View.ContextDescriptor.Model.ModelType != dataContext.GetType())
                {
                    var collection = control.ActiveDataSource;

                    // ItemViewModel, when set, defines the layout; otherwise the layout is derived
                    // from the active data source.
                    var template = control.ItemViewModel != null
                        ? FenraNix.UI.Controls.Lists.ListViewHelpers.CreateItemTemplate(XamFormsPlatform.Instance, collection, control.ItemViewModel)
                        : FenraNix.UI.Controls.Lists.ListViewHelpers.CreateItemTemplateFromDataSource(XamFormsPlatform.Instance, collection);

                    var view = (View)template.Content;
                    // Generated grid layouts get fixed spacing and zero child margins. Labels
                    // without an explicit font get the body font and have IsLabel turned off.
                    if (view is Grid g)
                    {
                        g.Padding = new Xamarin.Forms.Thickness(16);
                        g.RowSpacing = 2;
                        g.ColumnSpacing = 5;

                        foreach (var child in g.Children)
                        {
                            child.Margin = new Thickness(0);

                            if (child is Controls.Common.LabelControl l)
                            {
                                if (l.Font.IsDefault)
                                    l.Font = FenraNix.UI.Styles.UIStyleManager.Body1Font;
                                l.IsLabel = false;
                            }
                        }
                    }

                    View = template;
                }

                DataItem = dataContext;

                // Each binding copies the item's member value into its control. Equal values are
                // skipped, and other values are converted to the target member's type first; a
                // target without a setter is left alone.
                foreach (var controlBinding in View.Controls)
                {
                    foreach (var viewBinding in controlBinding.Bindings)
                    {
                        var sourceValue = viewBinding.SourceMember.Getter(dataContext);
                        var targetValue = viewBinding.TargetMember.Getter(viewBinding.Control);
                        if (Equals(targetValue, sourceValue))
                            continue;

                        var converted = DataHelper.TryChangeTypeDefault(sourceValue, viewBinding.TargetMember.Type);
                        viewBinding.TargetMember.Setter?.Invoke(viewBinding.Control, converted);
                    }
                }

                // Resets the recycled cell: stops any running slide, moves the content back to
                // zero, and colours it by whether the new item is selected (unselected when the
                // parent is not this list type).
                var cell = (SwipeCellView)base.View;
                cell.WaitForRollback = false;
                // TranslateTo is in progress
                cell.Content.AbortAnimation("TranslateTo");
                cell.Content.TranslationX = 0;
                cell.RefreshColor((Parent as ListViewControl)?.m_selectedItems.Contains(dataContext) ?? false);
            }
        }
        internal partial class SwipeCellView : Grid
        {
            /// <summary>
            /// Stored on each swipe panel; it holds the action a full swipe runs, which is the
            /// first command of that panel.
            /// </summary>
            private static readonly BindableProperty SwipeAction = BindableProperty.Create("CommandContext", typeof(Action), typeof(View), null, BindingMode.OneWay);

            /// <summary>
            /// Length in milliseconds of every slide and fade animation.
            /// </summary>
            private const int SwipeDuration = 200;

            /// <summary>
            /// Set by CompleteTranslation. The next PerformTranslation then discards both swipe
            /// panels, so they are rebuilt for the cell's current item.
            /// </summary>
            private bool Completed { get; set; }
            public bool WaitForRollback { get; set; }

            private View _content;
            /// <summary>
            /// Swapping content removes the old view and appends the new one. It is therefore drawn
            /// above the swipe panels, which are inserted at index 0.
            /// </summary>
            public View Content
            {
                get => _content;
                set
                {
                    if (_content != value)
                    {
                        if (_content != null)
                            Children.Remove(_content);

                        _content = value;

                        if (_content != null)
                            Children.Add(_content);
                    }
                }
            }

            private View _swipeLeft;
            /// <summary>
            /// Swipe panels go to the front of Children, beneath the content, and are uncovered as
            /// the content slides away.
            /// </summary>
            public View SwipeLeft
            {
                get => _swipeLeft;
                set
                {
                    if (_swipeLeft != value)
                    {
                        if (_swipeLeft != null)
                            Children.Remove(_swipeLeft);

                        _swipeLeft = value;

                        if (_swipeLeft != null)
                            Children.Insert(0, _swipeLeft);
                    }
                }
            }

            private View _swipeRight;
            public View SwipeRight
            {
                get => _swipeRight;
                set
                {
                    if (_swipeRight != value)
                    {
                        if (_swipeRight != null)
                            Children.Remove(_swipeRight);

                        _swipeRight = value;

                        if (_swipeRight != null)
                            Children.Insert(0, _swipeRight);
                    }
                }
            }

            /// <summary>
            /// When true, content fades as it slides, with opacity equal to 1 minus the pan quota.
            /// </summary>
            public bool ChangeOpacity { get; set; } = false;

            /// <summary>
            /// One star row and one star column, so the content and both panels overlap in the same
            /// cell.
            /// </summary>
            public SwipeCellView()
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }

            /// <summary>
            /// quota is the pan offset as a fraction of the cell width; a positive value moves the
            /// content right and reveals the left panel. Returns whether a panel exists for that
            /// direction. Without one, quota becomes 0 and the content stays in place.
            /// </summary>
            public bool PerformTranslation(double quota)
            {
                var listView = GetListView();
                if (listView == null)
                    return false;

                // Reset before swipe
                if (Completed)
                {
                    Completed = false;
                    if (SwipeRight != null)
                    {
                        Children.Remove(SwipeRight);
                        SwipeRight = null;
                    }
                    if (SwipeLeft != null)
                    {
                        Children.Remove(SwipeLeft);
                        SwipeLeft = null;
                    }
                }

                //
                var left = quota > 0;
                var current = GetSwipeView(left);

                var other = left ? SwipeLeft : SwipeRight;
                if (other != null)
                    other.IsVisible = false;
                if (current != null)
                    current.IsVisible = true;
                else
                    quota = 0;

                if (ChangeOpacity)
                    Content.Opacity = 1 - Math.Abs(quota);
                // A panel narrower than the cell caps the slide at the panel's width. Example:
                // width 400, panel 128 and quota 0.5 give 200, capped to 128. Otherwise the
                // content follows the finger across the full width.
                Content.TranslationX = current != null && current.Width < Width ? Math.Sign(quota) * Math.Min(Math.Abs(quota) * Width, current.Width) : quota * Width;

                return current != null;
            }
            /// <summary>
            /// Finishes a swipe. A quota of 0, as taps pass it, or a missing panel slides the
            /// content back to 0.
            /// </summary>
            public void CompleteTranslation(double quota, bool moved)
            {
                Completed = true;
                WaitForRollback = false;

                var left = quota > 0;
                var current = GetSwipeView(left);
                if (current == null)
                {
                    Content.TranslateTo(0, 0, SwipeDuration);
                    if (ChangeOpacity)
                        Content.FadeTo(1, SwipeDuration);
                    return;
                }

                // A swipe counts when it uncovers at least half of a narrow panel, or half the
                // cell when the panel is as wide as the cell. For example, a 128-wide panel needs
                // 64.
                var perform = current.Width < Width ? Math.Min(Math.Abs(quota) * Width, current.Width) >= 0.5 * current.Width : Math.Abs(quota) >= 0.5;
                // A counted release on a narrow panel leaves the buttons showing. A full-width
                // panel slides the content 10 past the edge and runs the panel's stored action.
                if (!moved || !perform)
                {
                    Content.TranslateTo(0, 0, SwipeDuration);
                    if (ChangeOpacity)
                        Content.FadeTo(1, SwipeDuration);
                }
                else if (current.Width < Width)
                {
                    Content.TranslateTo(Math.Sign(quota) * current.Width, 0, SwipeDuration);
                }
                else
                {
                    Content.TranslateTo(Math.Sign(quota) * (Width + 10), 0, SwipeDuration);
                    if (ChangeOpacity)
                        Content.FadeTo(0, SwipeDuration);

                    var action = (Action)current.GetValue(SwipeAction);
                    action?.Invoke();
                }
            }

            /// <summary>
            /// Icon commands get a 40-wide tile with a 24x24 white icon; text commands get a
            /// 64-wide tile with a centred white caption. The tile colour is the command's colour,
            /// or the primary colour when the command's colour is default.
            /// </summary>
            private Xamarin.Forms.View CreateCommandButton(FenraNix.UI.Controls.Menus.MenuSourceItem command)
            {
                var image = command.Icon;
                var text = command.Caption;

                var backgroundColor = command.Color;
                if (backgroundColor.IsDefault)
                    backgroundColor = FenraNix.UI.Styles.UIStyleManager.PrimaryColor;

                View view = image == null ? new FenraNix.UI.XamForms.Controls.Common.LabelControl
                    {
                        Text = text,
                        TextColor = XamFormsTypesConverter.ToColor(UIColors.White),
                        VerticalTextAlignment = UIAlignment.Center,
                        HorizontalTextAlignment = UIAlignment.Center,
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill,
                    }
                    : new Image
                    {
                        Source = XamFormsTypesConverter.ToImage(image, UIIconSize.Standard, XamFormsTypesConverter.ToColor(UIColors.White)),
                        WidthRequest = 24,
                        HeightRequest = 24,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };
                var grid = new FenraNix.UI.XamForms.Controls.Layouts.GridLayoutControl();
                grid.RowDefinitions.Add(grid.CreateRowDefinition(ELMEVEX.UI.GridLength.Star));
                grid.ColumnDefinitions.Add(grid.CreateColumnDefinition(ELMEVEX.UI.GridLength.Star));

                grid.Padding = new Thickness(image != null ? 16 : 4, 0, image != null ? 16 : 4, 0);
                grid.BackgroundColor = XamFormsTypesConverter.ToColor(backgroundColor);
                grid.WidthRequest = image != null ? 40 : 64;
                grid.InsertChild(view, 0, 0, 1, 1);
                return grid;
            }

            public void RefreshColor(bool selected)
            {
                if (Content == null)
                    return;

                // Selected items use the accent colour and all others the background colour, so
                // recycled cells lose any earlier highlight.
                Content.BackgroundColor = selected ? XamFormsTypesConverter.ToColor(FenraNix.UI.Styles.UIStyleManager.AccentColor) : XamFormsTypesConverter.ToColor(FenraNix.UI.Styles.UIStyleManager.BackgroundColor);
            }
            private ListViewControl GetListView()
            {
                // Two levels up: the DynamicCell, then its parent. Returns null when either is
                // missing or is not this list.
                return Parent?.Parent as ListViewControl;
            }

            public object GetDataItem()
            {
                return (Parent as DynamicCell)?.DataItem;
            }
        }
        /// <summary>
        /// The fixed ItemsSource for the ListView. Reads go to the current inner list, and that
        /// list's collection changes are re-raised. Swapping or refreshing the inner list signals
        /// Reset, so the ListView never needs a new ItemsSource. Add, Insert, Remove, RemoveAt and
        /// Clear throw NotSupportedException.
        /// </summary>
        private class DataSourceProxy : System.Collections.IList, INotifyCollectionChanged
        {
            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public System.Collections.IList DataSource
            {
                get => m_list;
                set
                {
                    // Reference comparison, so assigning the same list raises nothing; EndLoad
                    // calls Refresh for that case.
                    if (ReferenceEquals(m_list, value))
                        return;

                    if (m_list is INotifyCollectionChanged prevList)
                        prevList.CollectionChanged -= DataSourceProxy_CollectionChanged;

                    m_list = value;

                    if (m_list is INotifyCollectionChanged newList)
                        newList.CollectionChanged += DataSourceProxy_CollectionChanged;

                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }

            /// <summary>
            /// A null inner list, as after a failed load, reports zero items.
            /// </summary>
            public int Count => m_list?.Count ?? 0;
            public bool IsSynchronized => m_list.IsSynchronized;
            public object SyncRoot => m_list.SyncRoot;
            public bool IsFixedSize => m_list.IsFixedSize;
            public bool IsReadOnly => true;

            public object this[int index] { get => m_list[index]; set => m_list[index] = value; }

            /// <summary>
            /// Starts as an empty array, so reads work before the first load.
            /// </summary>
            private System.Collections.IList m_list = Array.Empty<object>();

            public void Refresh()
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            private void DataSourceProxy_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                CollectionChanged?.Invoke(this, e);
            }

            public bool Contains(object value) => m_list.Contains(value);
            public int IndexOf(object value) => m_list.IndexOf(value);
            public void CopyTo(Array array, int index) => m_list.CopyTo(array, index);
            public System.Collections.IEnumerator GetEnumerator() => m_list.GetEnumerator();

            public int Add(object value) => throw new NotSupportedException();
            public void Insert(int index, object value) => throw new NotSupportedException();
            public void Remove(object value) => throw new NotSupportedException();
            public void RemoveAt(int index) => throw new NotSupportedException();
            public void Clear() => throw new NotSupportedException();
        }
        /// <summary>
        /// One group: its items plus the Display text that the group header template and
        /// GroupDisplayBinding bind to.
        /// </summary>
        private class GroupModel : List<object>
        {
            public string Display { get; set; }
        }
    }
}
