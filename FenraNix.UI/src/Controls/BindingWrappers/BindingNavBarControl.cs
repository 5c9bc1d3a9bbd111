/*
 * Fills a navigation bar control from bound collections: ItemsSource supplies the links, and
 * GroupsSource supplies the groups. With no GroupsSource, the distinct group values read from the
 * items are used. Captions, icons, group keys and link targets are read through named members. Any
 * change of either source, or a collection-changed event from one, runs Recreate, which calls
 * GetGroups (built on GetItems) and then discards and rebuilds every control group and item inside
 * a batch update. Recreate keeps each control item paired with its source data in _items, which
 * ActiveItem and RefreshItems read, and remembers which sources were expanded so a rebuild keeps
 * them open. Clicks raise ItemClicked or, with no subscriber, execute a link through the section
 * controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    internal class BindingNavBarControl : IVisualControl, IControlWithSectionController, IControlWithCleanupBindings, IControlWithRefreshItems
    {
        /// <summary>
        /// Maps each control group built by the last Recreate to its source object, with
        /// DBNull.Value for groups that have no source; Recreate reads the expanded entries before
        /// clearing it so the same sources stay expanded after a rebuild.
        /// </summary>
        private readonly Dictionary<INavBarGroup, object> _groupsToSourceMap = new Dictionary<INavBarGroup, object>();
        /// <summary>
        /// Each control item paired with the ItemInfo it was built from, in build order; ActiveItem
        /// searches it and RefreshItems rewrites captions and icons from it.
        /// </summary>
        private readonly List<(INavBarItem ModelItem, ItemInfo Model)> _items = new List<(INavBarItem, ItemInfo)>();
        /// <summary>
        /// Last pair matched by ActiveItem, so repeated reads skip the search while the control's
        /// active item stays the same.
        /// </summary>
        private (INavBarItem ModelItem, BindingNavBarControl.ItemInfo Model) _activeLink;

        private IEnumerable _groupsSource;
        private IEnumerable _itemsSource;

        private MemberDelegateCache _groupIdMember;
        private MemberDelegateCache _groupIconMember;
        private MemberDelegateCache _groupCaptionMember;

        private MemberDelegateCache _itemGroupMember;
        private MemberDelegateCache _itemIconMember;
        private MemberDelegateCache _itemCaptionMember;
        private MemberDelegateCache _itemLinkMember;

        public IControlVisualController VisualController => Control.VisualController;
        private INavBarControl Control { get; }

        public ISectionController SectionController { get; set; }

        public IEnumerable GroupsSource
        {
            get => _groupsSource;
            set
            {
                // Only a different reference triggers work; assigning the same collection again
                // neither resubscribes nor rebuilds.
                if (!ReferenceEquals(_groupsSource, value))
                {
                    // The handler is detached before the field changes, because the unsubscribe
                    // helper reads the field to find the old collection.
                    if (_groupsSource != null)
                        UnsubscribeGroupsChanges();

                    _groupsSource = value;

                    if (_groupsSource != null)
                        SubscribeGroupsChanges();

                    Recreate();
                }
            }
        }
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (!ReferenceEquals(_itemsSource, value))
                {
                    if (_itemsSource != null)
                        UnsubscribeItemsChanges();

                    _itemsSource = value;

                    if (_itemsSource != null)
                        SubscribeItemsChanges();

                    Recreate();
                }
            }
        }

        /// <summary>
        /// Exposes the active link as its bound source object rather than as the control's item.
        /// </summary>
        public object ActiveItem
        {
            get
            {
                var modelItem = Control.ActiveItem;
                if (modelItem != null)
                {
                    // The cached pair is refreshed only when the control's active item differs
                    // from it; with no match FirstOrDefault gives a default pair and the getter
                    // returns null.
                    if (!ReferenceEquals(_activeLink.ModelItem, modelItem))
                        _activeLink = _items.FirstOrDefault(x => ReferenceEquals(x.ModelItem, modelItem));

                    return _activeLink.Model?.Source;
                }

                return null;
            }
            set
            {
                // Compared by reference, through the getter.
                if (ActiveItem != value)
                {
                    // The first pair whose source is the same reference as value wins; if none
                    // matches, the cache resets and the control's active item is left unchanged.
                    _activeLink = _items.FirstOrDefault(x => x.Model.Source == value);
                    if (_activeLink.ModelItem != null)
                        Control.ActiveItem = _activeLink.ModelItem;
                }
            }
        }
        public string GroupIdMember
        {
            get => _groupIdMember.MemberName;
            // Each member setter replaces the accessor with a new MemberDelegateCache for the name
            // and does not call Recreate, so member names set after the sources show only after
            // the next rebuild.
            set => _groupIdMember = new MemberDelegateCache(value);
        }
        public string GroupIconMember
        {
            get => _groupIconMember.MemberName;
            set => _groupIconMember = new MemberDelegateCache(value);
        }
        public string GroupCaptionMember
        {
            get => _groupCaptionMember.MemberName;
            set => _groupCaptionMember = new MemberDelegateCache(value);
        }

        public string ItemGroupMember
        {
            get => _itemGroupMember.MemberName;
            set => _itemGroupMember = new MemberDelegateCache(value);
        }
        public string ItemIconMember
        {
            get => _itemIconMember.MemberName;
            set => _itemIconMember = new MemberDelegateCache(value);
        }
        public string ItemCaptionMember
        {
            get => _itemCaptionMember.MemberName;
            set => _itemCaptionMember = new MemberDelegateCache(value);
        }
        public string ItemLinkMember
        {
            get => _itemLinkMember.MemberName;
            set => _itemLinkMember = new MemberDelegateCache(value);
        }

        public event EventHandler<UIItemEventArgs> ItemClicked;

        public BindingNavBarControl(INavBarControl control)
        {
            Control = control ?? throw new ArgumentNullException(nameof(control));
        }

        private void SubscribeGroupsChanges()
        {
            // Only collections raising INotifyCollectionChanged are watched; other enumerables are
            // read again only when a rebuild happens.
            if (_groupsSource is INotifyCollectionChanged observable)
                observable.CollectionChanged += OnGroupsChanged;
        }
        private void UnsubscribeGroupsChanges()
        {
            if (_groupsSource is INotifyCollectionChanged observable)
                observable.CollectionChanged -= OnGroupsChanged;
        }
        /// <summary>
        /// Any change, whatever its action, rebuilds the whole bar.
        /// </summary>
        private void OnGroupsChanged(object sender, NotifyCollectionChangedEventArgs e) => Recreate();

        private void SubscribeItemsChanges()
        {
            if (_itemsSource is INotifyCollectionChanged observable)
                observable.CollectionChanged += OnItemsChanged;
        }
        private void UnsubscribeItemsChanges()
        {
            if (_itemsSource is INotifyCollectionChanged observable)
                observable.CollectionChanged -= OnItemsChanged;
        }
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Recreate();

        private void Recreate()
        {
            var groups = GetGroups();
            // Nothing to show and nothing to clear, so the rebuild and its batch update are
            // skipped.
            if (groups.Count == 0 && Control.Groups.Count == 0)
                return;

            // Sources of the currently expanded groups, taken before the map is cleared.
            var old = new HashSet<object>(_groupsToSourceMap.Where(x => x.Key.Expanded).Select(x => x.Value));

            (Control as IControlWithBatchUpdate)?.BeginUpdate();
            try
            {
                _groupsToSourceMap.Clear();
                _items.Clear();
                // Groups are removed from the end so each index stays valid.
                for (var i = Control.Groups.Count - 1; i >= 0; i--)
                    Control.Groups.RemoveAt(i);

                foreach (var modelGroup in groups)
                {
                    // A group without a source is keyed as DBNull.Value, so the unnamed group's
                    // expansion is restored across rebuilds like any other.
                    var model = modelGroup.Source ?? DBNull.Value;
                    var group = Control.CreateGroup();
                    group.Caption = modelGroup.Caption;
                    group.Icon = modelGroup.Icon;
                    group.Expanded = old.Contains(model);

                    foreach (var modelItem in modelGroup.Items)
                    {
                        var item = Control.CreateItem();
                        item.Caption = modelItem.Caption;
                        item.Icon = modelItem.Icon;
                        // The handler captures the source object, so a click reports the data
                        // item, not the control item.
                        item.Click += (s, e) => OnClicked(modelItem.Source);

                        group.Items.Add(item);
                        _items.Add((item, modelItem));
                    }

                    Control.Groups.Add(group);
                    _groupsToSourceMap.Add(group, model);
                }

                // When no group was expanded before, as on the first build, the first group opens.
                if (Control.Groups.Count > 0 && old.Count == 0)
                    Control.Groups[0].Expanded = true;
            }
            finally
            {
                (Control as IControlWithBatchUpdate)?.EndUpdate();
            }
        }
        /// <summary>
        /// With no GroupsSource but an item group member set, the groups are the distinct group
        /// values of the items in first-seen order. A group's key is its group id member value, or
        /// the group object itself when that value is null.
        /// </summary>
        private IList<GroupInfo> GetGroups()
        {
            var items = GetItems();

            var groupsSource = GroupsSource;
            if (groupsSource == null && !_itemGroupMember.IsEmpty)
                groupsSource = items.Select(x => x.Group).Distinct().ToList();

            var result = new List<GroupInfo>();
            if (groupsSource != null)
            {
                foreach (var src in groupsSource)
                {
                    var modelGroup = new GroupInfo
                    {
                        Source = src,
                        Id = _groupIdMember[src] ?? src,
                        Icon = _groupIconMember[src],
                        Caption = DataHelper.ToStringDefault(_groupCaptionMember[src]) ?? src.ToStringDefault()
                    };

                    result.Add(modelGroup);
                }
            }

            // With no groups at all, every item goes into one group that has no source, caption or
            // icon.
            if (result.Count == 0)
            {
                var group = new GroupInfo();
                group.Items.AddRange(items);
                result.Add(group);
            }
            else
            {
                // Groups are indexed by key, with a null key stored as the empty string;
                // ToDictionary throws ArgumentException if two groups share a key.
                var groupMap = result.ToDictionary(x => x.Id ?? string.Empty);

                GroupInfo missing = null;
                foreach (var item in items)
                {
                    // An item with no group value or an unknown one goes to a single sourceless
                    // group, created on first need and placed first. For example, groups G1 and G2
                    // with item A in G1 and item B in an unknown group give [unnamed: B], [G1: A],
                    // [G2: empty].
                    var group = item.Group != null ? groupMap.TryGetValueDefault(item.Group, null) : null;
                    if (group == null)
                    {
                        if (missing == null)
                        {
                            missing = new GroupInfo();
                            result.Insert(0, missing);
                        }

                        group = missing;
                    }

                    group.Items.Add(item);
                }
            }

            // Groups left without items are dropped, including empty ones from GroupsSource, so G2
            // in the example above disappears.
            for (var i = result.Count - 1; i >= 0; i--)
            {
                if (result[i].Items.Count == 0)
                    result.RemoveAt(i);
            }

            return result;
        }
        /// <summary>
        /// The caption falls back to the source's own string form when DataHelper.ToStringDefault
        /// gives null for the caption member value.
        /// </summary>
        private IList<ItemInfo> GetItems()
        {
            var result = new List<ItemInfo>();
            if (ItemsSource != null)
            {
                foreach (var src in ItemsSource)
                {
                    var modelItem = new ItemInfo
                    {
                        Source = src,
                        Group = _itemGroupMember[src],
                        Icon = _itemIconMember[src],
                        Caption = DataHelper.ToStringDefault(_itemCaptionMember[src]) ?? src.ToStringDefault()
                    };

                    result.Add(modelItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Rewrites the caption and icon of existing control items from their sources without a
        /// rebuild; groups, group membership and the set of items stay as the last Recreate left
        /// them.
        /// </summary>
        public void RefreshItems()
        {
            foreach (var f in _items)
            {
                var item = f.ModelItem;
                var modelItem = f.Model;

                var src = modelItem.Source;
                item.Caption = DataHelper.ToStringDefault(_itemCaptionMember[src]) ?? src.ToStringDefault();
                item.Icon = _itemIconMember[src];
            }
        }

        /// <summary>
        /// Subscribers to ItemClicked take over the click completely; only with none does the click
        /// execute a link, read through ItemLinkMember or else the item itself.
        /// </summary>
        private void OnClicked(object item)
        {
            var handler = ItemClicked;
            if (handler != null)
            {
                handler(this, new UIItemEventArgs(item));
                return;
            }

            var link = !_itemLinkMember.IsEmpty
                ? _itemLinkMember[item]
                : item;

            // The returned task is not awaited, and with no section controller the click does
            // nothing.
            SectionController?.ExecuteLinkAsync(link);
        }

        /// <summary>
        /// Detaches from both collections and forgets them without rebuilding, so the bar keeps its
        /// current groups and items.
        /// </summary>
        void IControlWithCleanupBindings.CleanupBindings()
        {
            UnsubscribeGroupsChanges();
            _groupsSource = null;

            UnsubscribeItemsChanges();
            _itemsSource = null;
        }

        /// <summary>
        /// One group as computed by GetGroups: its source, its lookup key, display values and the
        /// items assigned to it.
        /// </summary>
        private class GroupInfo
        {
            public object Source { get; set; }
            public object Id { get; set; }
            public object Icon { get; set; }
            public string Caption { get; set; }
            public List<ItemInfo> Items { get; } = new List<ItemInfo>();

            public GroupInfo()
            {
            }
        }
        /// <summary>
        /// One entry read from ItemsSource, with its raw group value used to find its group.
        /// </summary>
        private class ItemInfo
        {
            public object Source { get; set; }
            public object Group { get; set; }
            public object Icon { get; set; }
            public string Caption { get; set; }

            public ItemInfo()
            {
            }
        }
    }
}
