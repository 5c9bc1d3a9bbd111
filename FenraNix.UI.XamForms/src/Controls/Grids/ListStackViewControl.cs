/*
 * Shows each item of a list data source as a stacked row cell followed by a thin separator, and
 * turns tap, long-tap and horizontal-pan gestures into focus, selection and click events. Setting
 * DataSource rebuilds every row through Recreate and EndLoad, which also drops the current
 * selection. With AllowSelect, a long tap selects an item and starts select mode, and while
 * anything is selected, taps toggle selection instead of clicking. Each cell builds its view from
 * a template derived from the active data source, copies bound member values into its controls and
 * colors itself by whether its item is in the selected list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using FenraNix.UI.Components;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Utils;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Grids
{
    using Thickness = Xamarin.Forms.Thickness;
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public class ListStackViewControl : StackLayout, IListBaseControl, IControlWithRefreshItems, IControlWithReadOnly, IControlWithTouchGestures
    {
        /// <summary>
        /// Raw value given to DataSource; only an IList value is shown, through ActiveDataSource.
        /// </summary>
        private object _dataSource;
        /// <summary>
        /// Selected data items in the order they were selected; the last entry serves as the
        /// fallback focus when another item is deselected.
        /// </summary>
        private readonly List<object> m_selectedItems = new List<object>();
        /// <summary>
        /// Cell touched by the latest selection gesture; in single-select mode its color is reset
        /// when a different item gets selected.
        /// </summary>
        private DynamicCell m_lastSelected;
        /// <summary>
        /// Created on first read as a read-only wrapper over m_selectedItems, so callers see later
        /// selection changes but cannot modify the list.
        /// </summary>
        private IList m_selectedItemsReadOnly;
        /// <summary>
        /// Holds the focused data item, not its cell.
        /// </summary>
        private object m_focusedRow;

        public IControlVisualController VisualController { get; }

        public ContextMenuSource ItemMenu { get; set; }

        private IList ActiveDataSource { get; set; }
        public object DataSource
        {
            get => _dataSource;
            set
            {
                // Reference comparison: assigning the same list instance again does not rebuild
                // the rows.
                if (_dataSource != value)
                {
                    _dataSource = value;
                    Recreate();
                    DataSourceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public object FocusedItem
        {
            get => m_focusedRow;
            set
            {
                if (!object.Equals(m_focusedRow, value))
                {
                    m_focusedRow = value;
                    FocusedItemChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public IList SelectedRows
        {
            get
            {
                if (m_selectedItemsReadOnly == null)
                    m_selectedItemsReadOnly = new ReadOnlyCollection<object>(m_selectedItems);
                return m_selectedItemsReadOnly;
            }
            set { }
        }

        public IDataState ModelState { get; set; }

        public bool ColumnHeadersVisible { get; set; }
        public bool FindPanelVisible { get; set; }
        public string FindFilterText { get; set; }

        public bool ReadOnly { get => true; set { } }
        public bool AllowEditItems { get => false; set { } }
        public bool AllowEditCollection { get => false; set { } }
        public object Tag { get; set; }

        /// <summary>
        /// Select mode lasts only while at least one item is selected; deselecting the last item
        /// ends it, and taps then click again.
        /// </summary>
        public bool IsSelectMode => AllowSelect && m_selectedItems.Count > 0;
        public bool AllowSelect { get; set; }
        public bool MultiSelect { get; set; }

        public IItemStateStyleProvider ItemStateStyleProvider { get; set; }


        public event EventHandler DataSourceChanged;

        public event EventHandler<UIItemEventArgs> ItemClick;
        public event EventHandler FocusedItemChanged;
        public event EventHandler SelectedRowsChanged;


        public ListStackViewControl()
        {
            VisualController = new XamFormsControlInfo(this);
        }

        public void RefreshItems()
        {

        }

        void Recreate()
        {
            var source = DataSource;
            // A value that is not an IList becomes null here, and EndLoad then shows no rows.
            ActiveDataSource = source as IList;
            EndLoad(ActiveDataSource);
        }
        void EndLoad(IList items)
        {
            // Set only after all rows are rebuilt, so if building a cell throws, the selection is
            // kept and no event fires.
            var rowSelectionChanged = false;

            try
            {
                // Each cell is followed by a separator, so three items give six children, the last
                // one being a separator.
                Children.Clear();

                foreach (var item in items ?? Array.Empty<object>())
                {
                    var cell = new DynamicCell();
                    // The cell is not yet in Children here, so its Parent lookup finds no
                    // selection and it starts in the unselected color.
                    cell.RefreshData(this, item);

                    Children.Add(cell);
                    Children.Add(new DynamicCellSeparator());
                }

                // Old selected items may no longer be in the new source, so the selection is
                // dropped; the event fires only if something was selected.
                rowSelectionChanged = m_selectedItems.Count > 0;
                m_selectedItems.Clear();

            }
            finally
            {
                if (rowSelectionChanged)
                    SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// In select mode a tap counts as a long tap and toggles the item's selection; otherwise
        /// focus moves to the tapped item and ItemClick is queued through UIManager.Post instead of
        /// being raised directly.
        /// </summary>
        void IControlWithTouchGestures.OnTap(VisualElement element)
        {
            var cell = (DynamicCell)element;
            var item = cell.DataItem;

            if (IsSelectMode)
            {
                ((IControlWithTouchGestures)this).OnLongTap(cell);
                return;
            }

            var focusedRowChanged = !object.Equals(m_focusedRow, item);
            m_focusedRow = item;
            if (focusedRowChanged)
                FocusedItemChanged?.Invoke(this, EventArgs.Empty);

            // Copied to a local so the queued delegate uses the handlers subscribed at tap time.
            var itemClick = ItemClick;
            if (itemClick != null)
                UIManager.Post(this, 1, () => itemClick.Invoke(this, new UIItemEventArgs(item)));
        }
        /// <summary>
        /// Does nothing unless AllowSelect is set. Outside select mode the long-tapped item becomes
        /// the only selection and the focus. Inside select mode it toggles the item, replacing the
        /// previous selection first when MultiSelect is off.
        /// </summary>
        void IControlWithTouchGestures.OnLongTap(VisualElement element)
        {
            var cell = (DynamicCell)element;
            var item = cell.DataItem;
            var oldFocusedRow = false;

            if (!AllowSelect)
                return;

            if (!IsSelectMode)
            {
                m_lastSelected = cell;
                m_focusedRow = m_lastSelected.DataItem; oldFocusedRow = true;

                SelectChange(m_lastSelected, true);
                FocusedItemChanged?.Invoke(this, EventArgs.Empty);

                SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // Example: with A and B selected, long-tapping B deselects it and focus falls back
                // to A; with only B selected, LastOrDefault gives null, so focus becomes null and
                // select mode ends.
                var selected = !m_selectedItems.Contains(item);
                var newFocusedRow = selected ? item : m_selectedItems.LastOrDefault(x => !object.Equals(x, item));

                // Only m_lastSelected is recolored, which is the cell of the previous selection
                // gesture, the one holding the single selected item.
                if (selected && !MultiSelect)
                {
                    m_selectedItems.Clear();
                    m_lastSelected?.RefreshColor(false);
                }

                if (!object.Equals(m_focusedRow, newFocusedRow))
                {
                    m_focusedRow = newFocusedRow; oldFocusedRow = true;
                }

                m_lastSelected = cell;
                SelectChange(cell, selected);

                if (oldFocusedRow)
                    FocusedItemChanged?.Invoke(this, EventArgs.Empty);

                SelectedRowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Panning is ignored in select mode; otherwise it only moves focus to the panned cell's
        /// item.
        /// </summary>
        void IControlWithTouchGestures.OnPanX(VisualElement element, bool? isDown, double offset)
        {
            if (IsSelectMode)
                return;

            var cell = (DynamicCell)element;
            var item = cell.DataItem;

            if (!object.Equals(m_focusedRow, item))
            {
                m_focusedRow = item;
                FocusedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The cell itself is the element moved during a pan.
        /// </summary>
        VisualElement IControlWithTouchGestures.GetTranslationElement(VisualElement element) => element;

        /// <summary>
        /// Keeps the selected list and the cell color in step. Callers add only items not yet
        /// selected, so the list holds no duplicates.
        /// </summary>
        private void SelectChange(DynamicCell cell, bool select)
        {
            if (!select)
                m_selectedItems.Remove(cell.DataItem);
            else
                m_selectedItems.Add(cell.DataItem);

            cell.RefreshColor(select);
        }


        static readonly DataTemplate s_template = new DataTemplate(typeof(DynamicCell));

        /// <summary>
        /// Frame that hosts one item's generated view and remembers which data item it shows.
        /// </summary>
        internal class DynamicCell : Frame, IContentControl
        {
            private UIView _view;
            public UIView View
            {
                get => _view;
                set
                {
                    if (_view != value)
                    {
                        _view = value;
                        Content = (View)value.Content;
                    }
                }
            }
            public object DataItem { get; set; }

            public IControlVisualController VisualController { get; protected set; }

            object IContentControl.Content { get => Content; set => Content = (View)value; }

            public DynamicCell()
            {
                BackgroundColor = Color.Aquamarine;
                Padding = new Thickness(0);

                VisualController = new XamFormsControlInfo(this);
            }

            public void RefreshData(ListStackViewControl control, object dataContext)
            {
                // Reference equality: the same instance skips everything, including recoloring.
                if (DataItem == dataContext)
                    return;

                // The view is rebuilt when none exists yet or when the item's type differs from
                // the model type of the current view; a null item keeps the existing view. The
                // template comes from the control's ActiveDataSource, not from the item.
                if (View is null || (dataContext != null && View.ContextDescriptor.Model.ModelType != dataContext.GetType()))
                {
                    var view = ListViewHelpers.CreateItemTemplateFromDataSource(XamFormsPlatform.Instance, control.ActiveDataSource);
                    var content = (View)view.Content;
                    
                    // Grid templates get tighter padding and spacing, zero child margins,
                    // Body1Font on labels that still use the default font, and IsLabel turned off.
                    if (content is Grid g)
                    {
                        g.Padding = new Thickness(4);
                        g.RowSpacing = 2;
                        g.ColumnSpacing = 5;

                        foreach (var c in g.Children)
                        {
                            c.Margin = new Thickness(0);

                            if (c is Controls.Common.LabelControl lc)
                            {
                                if (lc.Font.IsDefault)
                                    lc.Font = UIStyleManager.Body1Font;
                                lc.IsLabel = false;
                            }
                        }

                    }
                    
                    View = view;
                }

                DataItem = dataContext;

                // For each binding, reads the item's source member, skips it when the control
                // already holds an equal value, and otherwise converts the value to the target
                // member type, falling back to null, then sets it when the member has a setter.
                foreach (var b in View.Controls)
                {
                    foreach (var m in b.Bindings)
                    {
                        var sourceValue = m.SourceMember.Getter(dataContext);
                        var targetValue = m.TargetMember.Getter(m.Control);

                        if (Equals(targetValue, sourceValue))
                            continue;

                        var value = DataHelper.TryChangeTypeDefault(sourceValue, m.TargetMember.Type, null);
                        m.TargetMember.Setter?.Invoke(m.Control, value);
                    }
                }

                // Parent is set only once the cell is among the control's children, so a cell
                // still being built reports unselected.
                var selected = (Parent as ListStackViewControl)?.m_selectedItems.Contains(dataContext) ?? false;
                RefreshColor(selected);
            }
            public void RefreshColor(bool selected)
            {
                // Colors the generated content rather than the frame: the accent color when
                // selected, the background color otherwise.
                Content.BackgroundColor = selected ? XamFormsTypesConverter.ToColor(UIStyleManager.AccentColor) : XamFormsTypesConverter.ToColor(UIStyleManager.BackgroundColor);
            }
        }
        /// <summary>
        /// One-unit-high light gray line stretched across the full width between rows.
        /// </summary>
        internal class DynamicCellSeparator : BoxView
        {
            public DynamicCellSeparator()
            {
                HeightRequest = 1;
                Color = Color.LightGray;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                Margin = new Thickness(0, 0);
            }
        }
        /// <summary>
        /// Read-only IList that forwards reads to a wrapped list and re-raises its
        /// CollectionChanged as its own; the mutating methods throw NotSupportedException, while
        /// the indexer setter writes through to the wrapped list.
        /// </summary>
        private class DataSourceProxy : IList, INotifyCollectionChanged
        {
            private IList m_list = Array.Empty<object>();

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public IList DataSource
            {
                get => m_list;
                set
                {
                    if (m_list == value)
                        return;

                    // Unsubscribes from the old list first, so a replaced list stops forwarding
                    // its changes.
                    if (m_list is INotifyCollectionChanged i)
                        ((INotifyCollectionChanged)m_list).CollectionChanged -= DataSourceProxy_CollectionChanged;

                    m_list = value;

                    if (m_list is INotifyCollectionChanged j)
                        ((INotifyCollectionChanged)m_list).CollectionChanged += DataSourceProxy_CollectionChanged;

                    // Reset tells listeners to reload everything after the list is swapped.
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
            /// <summary>
            /// Count treats a null list as empty.
            /// </summary>
            public int Count => m_list?.Count ?? 0;
            public bool IsSynchronized => m_list.IsSynchronized;
            public object SyncRoot => m_list.SyncRoot;

            public bool IsFixedSize => m_list.IsFixedSize;
            public bool IsReadOnly => true;

            public object this[int index] { get => m_list[index]; set => m_list[index] = value; }

            private void DataSourceProxy_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                CollectionChanged?.Invoke(this, e);
            }

            /// <summary>
            /// Raises Reset without any change, forcing listeners to reload.
            /// </summary>
            public void Refresh()
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            public bool Contains(object value) => m_list.Contains(value);
            public int IndexOf(object value) => m_list.IndexOf(value);
            public void CopyTo(Array array, int index) => m_list.CopyTo(array, index);
            public IEnumerator GetEnumerator() => m_list.GetEnumerator();

            public int Add(object value) => throw new NotSupportedException();
            public void Insert(int index, object value) => throw new NotSupportedException();
            public void Remove(object value) => throw new NotSupportedException();

            public void RemoveAt(int index) => throw new NotSupportedException();
            public void Clear() => throw new NotSupportedException();
        }

        /// <summary>
        /// List of items carrying a Display text.
        /// </summary>
        class GroupModel : List<object>
        {
            public string Display { get; set; }
        }
    }
}
