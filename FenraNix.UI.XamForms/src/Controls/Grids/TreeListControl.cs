/*
 * Shows a tree, or a flat list linked by parent keys, as one Xamarin.Forms list of Node rows.
 * RefreshItems rebuilds ItemsSource from DataSource whenever DataSource changes or a node is
 * opened. When ChildNodesFieldName is set, it walks child collections with AddChildren; otherwise
 * AddFlat links items by comparing ParentFieldName values with KeyFieldName values. The _expanded
 * set records opened nodes across rebuilds, and FocusedItem and SelectedItem are kept matched by
 * comparing Node.Item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Controls.Menus;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Grids
{
    /// <summary>
    /// The tree list of the Forms platform (UIViewResolver.CreateTreeControl): the tree's nodes as one list, each row
    /// indented by its level; a tap focuses the node and clicks it. A tree of child nodes that is not AutoExpand (an object
    /// browser: its nodes go on without end) shows its first level, and the first tap on a node with children opens it.
    /// </summary>
    public class TreeListControl : ListView, ITreeListControl, IControlWithRefreshItems
    {
        private object _dataSource;
        private object _focusedItem;
        private MemberDelegateCache _keyMember;
        private MemberDelegateCache _parentMember;
        private MemberDelegateCache _childNodesMember;
        /// <summary>
        /// Opened nodes are compared by reference, so two items that are equal by value open
        /// separately. The set keeps working across rebuilds only while the data source hands back
        /// the same objects.
        /// </summary>
        private readonly HashSet<object> _expanded = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public event EventHandler<UIItemEventArgs> ItemClick;
        public event EventHandler DataSourceChanged;
        public event EventHandler FocusedItemChanged;
        public event EventHandler CustomItemInsert;
        public event EventHandler<UIItemEventArgs> CustomItemDelete;

        public IControlVisualController VisualController { get; }
        public IItemStateStyleProvider ItemStateStyleProvider { get; set; }
        public ContextMenuSource ItemMenu { get; set; }
        public IList<IListColumn> Columns { get; } = new List<IListColumn>();

        public object DataSource
        {
            get => _dataSource;
            set
            {
                // This compares object references, so assigning the same collection instance again
                // does not rebuild the rows; after changing that collection in place, RefreshItems
                // has to be called.
                if (_dataSource != value)
                {
                    _dataSource = value;
                    RefreshItems();
                    DataSourceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public object FocusedItem
        {
            get => _focusedItem;
            set
            {
                // Unlike DataSource, this uses Equals, so an equal copy of the focused item counts
                // as no change.
                if (!Equals(_focusedItem, value))
                {
                    _focusedItem = value;
                    // Before the first RefreshItems, ItemsSource is null, and the selection
                    // becomes null.
                    SelectedItem = ((IEnumerable<Node>)ItemsSource)?.FirstOrDefault(x => Equals(x.Item, value));
                    FocusedItemChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public string KeyFieldName { get => _keyMember.MemberName; set => _keyMember = new MemberDelegateCache(value); }
        public string ParentFieldName { get => _parentMember.MemberName; set => _parentMember = new MemberDelegateCache(value); }
        public string ChildNodesFieldName { get => _childNodesMember.MemberName; set => _childNodesMember = new MemberDelegateCache(value); }
        public bool SkipRootDataSource { get; set; }
        public string StateImageIndexFieldName { get; set; }
        public object StateImageList { get; set; }

        public bool ColumnHeadersVisible { get; set; }
        public bool FindPanelVisible { get; set; }
        public string FindFilterText { get; set; }
        public bool AllowEditItems { get; set; }
        public bool AllowEditCollection { get; set; }
        public bool AllowSorting { get; set; }
        public bool ShowBorder { get; set; }
        public bool ShowIndicator { get; set; }
        public bool AutoExpand { get; set; }
        public bool IsVirtualMode => false;

        public TreeListControl()
        {
            VisualController = new XamFormsControlInfo(this);
            // Each row is a TextCell bound to Node.Text, which holds the row's indented caption.
            ItemTemplate = new DataTemplate(typeof(TextCell));
            ItemTemplate.SetBinding(TextCell.TextProperty, nameof(Node.Text));
            ItemTapped += (s, e) =>
            {
                var item = ((Node)e.Item).Item;
                FocusedItem = item;
                // A tap only opens a node when all four hold: AutoExpand is off, a child member is
                // set, the node is not yet opened, and it has at least one child. For example, a
                // first tap on a node with 3 children adds it to _expanded and rebuilds the list
                // without raising ItemClick. A later tap on that node, or any tap on a leaf,
                // raises ItemClick.
                if (!AutoExpand && !_childNodesMember.IsEmpty && !_expanded.Contains(item) && (_childNodesMember[item] as IEnumerable)?.Cast<object>().Any() == true)
                {
                    _expanded.Add(item);
                    // FocusedItem is already set at this point, so the rebuild selects the tapped
                    // node again.
                    RefreshItems();
                }
                else
                    ItemClick?.Invoke(this, new UIItemEventArgs(item));
            };
        }

        // A phone has no room for expanders: an AutoExpand tree shows every node, another opens a node on its first tap.
        public void ExpandToLevel(int level) { }

        public void RefreshItems()
        {
            var nodes = new List<Node>();
            // A null DataSource, or one that is not enumerable, gives an empty list.
            var items = (_dataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            // With SkipRootDataSource and exactly one top item, that item's children become the
            // level-0 rows. With 0 or 2+ items, the items themselves are the roots.
            if (_childNodesMember.IsEmpty)
                AddFlat(nodes, items, null, 0);
            else if (SkipRootDataSource && items.Count == 1)
                AddChildren(nodes, _childNodesMember[items[0]] as IEnumerable, 0);
            else
                AddChildren(nodes, items, 0);

            ItemsSource = nodes;
            // Rebuilt nodes are new objects, so the selection is found again by matching the
            // focused item.
            SelectedItem = nodes.FirstOrDefault(x => Equals(x.Item, _focusedItem));
        }

        private void AddChildren(List<Node> nodes, IEnumerable items, int level)
        {
            // A child member that yields null or a non-enumerable value adds no rows.
            foreach (var item in items?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                nodes.Add(new Node(item, level));
                // AutoExpand descends into every node; otherwise only nodes in _expanded show
                // their children.
                if (AutoExpand || _expanded.Contains(item))
                    AddChildren(nodes, _childNodesMember[item] as IEnumerable, level + 1);
            }
        }
        private void AddFlat(List<Node> nodes, IList<object> items, object parentKey, int level)
        {
            // Each call scans the whole list for items whose parent value equals parentKey; the
            // first call passes null, so roots are the items with a null parent. For example,
            // A{Key=1, Parent=null} and B{Key=2, Parent=1} give A at level 0, then the call with
            // key 1 gives B at level 1. Without a key member, the item object itself is the key;
            // without a parent member, every item is a root.
            foreach (var item in items.Where(x => Equals(_parentMember.IsEmpty ? null : _parentMember[x], parentKey)).ToList())
            {
                nodes.Add(new Node(item, level));
                AddFlat(nodes, items, _keyMember.IsEmpty ? item : _keyMember[item], level + 1);
            }
        }

        private sealed class Node
        {
            public object Item { get; }
            public string Text { get; }

            public Node(object item, int level)
            {
                Item = item;
                // The text is two spaces per level followed by the item's string form; a level-2
                // item gets 4 spaces.
                Text = new string(' ', 2 * level) + item;
            }
        }
    }
}
