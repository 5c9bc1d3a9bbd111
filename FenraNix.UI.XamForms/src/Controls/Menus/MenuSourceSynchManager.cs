using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    /// <summary>
    /// Keeps a menu control in step with its menu source: splits the items into the ones shown (TopItems) and the
    /// ones behind a "more" button (MoreItems), and calls RefreshAction when an item changes.
    /// </summary>
    public class MenuSourceSynchManager
    {
        private IList<MenuSourceItem> _items = Array.Empty<MenuSourceItem>();
        private readonly List<MenuSourceItem> _observed = new List<MenuSourceItem>();
        private readonly Dictionary<MenuSourceItem, IButton> _buttons = new Dictionary<MenuSourceItem, IButton>();

        public Action RefreshAction { get; set; }
        public IList<MenuSourceItem> TopItems { get; private set; } = new List<MenuSourceItem>();
        public IList<MenuSourceItem> MoreItems { get; private set; } = new List<MenuSourceItem>();

        public void Recreate(IEnumerable<MenuSourceItem> items, int minimumGroupLevel)
        {
            Clear();
            var list = items?.ToList() ?? new List<MenuSourceItem>();
            _items = minimumGroupLevel > 0 ? MenuSource.RebuildWithMinimumGroupLevel(list, minimumGroupLevel, (level, group) => new MenuSourceGroup(group)) : list;
            foreach (var item in _items.Recursive(x => (x as MenuSourceGroup)?.Items ?? Enumerable.Empty<MenuSourceItem>()))
            {
                item.PropertyChanged += Item_PropertyChanged;
                _observed.Add(item);
            }
            RefreshAction?.Invoke();
        }

        public void Clear()
        {
            foreach (var item in _observed)
                item.PropertyChanged -= Item_PropertyChanged;
            _observed.Clear();
            _buttons.Clear();
            _items = Array.Empty<MenuSourceItem>();
            TopItems = new List<MenuSourceItem>();
            MoreItems = new List<MenuSourceItem>();
        }

        /// <summary>
        /// Splits the visible items into TopItems and MoreItems; true when they changed (or always, when forced).
        /// </summary>
        /// <param name="maximumTopItems">How many places the control has (a "more" button takes one); null: all.</param>
        /// <param name="additionalItems">Items added after the source's ones.</param>
        /// <param name="flattenGroups">Groups give their items (a control that shows no groups).</param>
        /// <param name="moveRestToMore">Items over the maximum go to MoreItems; else they are not shown.</param>
        /// <param name="force">Report a change even when the split stayed the same.</param>
        public bool Refresh(int? maximumTopItems, IList<MenuSourceItem> additionalItems, bool flattenGroups, bool moveRestToMore, bool force)
        {
            IEnumerable<MenuSourceItem> items = _items;
            if (additionalItems != null)
                items = items.Concat(additionalItems);
            if (flattenGroups)
                items = items.SelectMany(x => x is MenuSourceGroup group ? MenuSourceHelper.Resolve(group.Items) : new[] { x });

            var visible = MenuSourceHelper.Resolve(items).OrderBy(x => x.Order).ToList();
            var top = visible;
            var more = new List<MenuSourceItem>();
            if (maximumTopItems.HasValue && visible.Count > maximumTopItems.Value)
            {
                var count = Math.Max(0, moveRestToMore ? maximumTopItems.Value - 1 : maximumTopItems.Value);
                top = visible.Take(count).ToList();
                if (moveRestToMore)
                    more = visible.Skip(count).ToList();
            }

            var changed = !top.SequenceEqual(TopItems) || !more.SequenceEqual(MoreItems);
            TopItems = top;
            MoreItems = more;
            return changed || force;
        }

        public void SynchButton(MenuSourceItem item, IButton button)
        {
            button.Icon = item.Icon;
            button.Caption = item.Caption;
            // An icon-only button tells its caption as its accessible name (Android's content description).
            if (button is Xamarin.Forms.BindableObject bindable)
                Xamarin.Forms.AutomationProperties.SetName(bindable, item.Caption);
            if (!item.Color.IsDefault)
                button.Color = item.Color;
            button.IsEnabled = item.IsEnabled;
            button.IsVisible = item.IsVisible;
            _buttons[item] = button;

            if (item is MenuSourceGroup group)
                button.RegisterShowContextMenu(group.Items, group.Caption);
            else if (item is MenuSourceButton sourceButton)
                button.Click += (s, e) => sourceButton.OnClick(button);
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (MenuSourceItem)sender;
            if (_buttons.TryGetValue(item, out var button) && e.PropertyName != nameof(MenuSourceItem.IsVisible))
            {
                button.Icon = item.Icon;
                button.Caption = item.Caption;
                button.IsEnabled = item.IsEnabled;
                return;
            }
            RefreshAction?.Invoke();
        }
    }
}
