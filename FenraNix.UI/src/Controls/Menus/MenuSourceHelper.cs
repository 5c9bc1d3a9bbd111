using System;
using System.Collections.Generic;
using System.Linq;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// Helpers for menu sources: what can be clicked, what a context menu shows, and menus built from a command's UIMenu result.
    /// </summary>
    public static class MenuSourceHelper
    {
        /// <summary>
        /// A visible, enabled button, or a visible group with a clickable item.
        /// </summary>
        public static bool GetIsClickable(this MenuSourceItem item)
        {
            if (item == null || !item.IsVisible || !item.IsEnabled)
                return false;

            return item is not MenuSourceGroup group || group.Items.Any(GetIsClickable);
        }

        /// <summary>
        /// The items a menu shows: visible ones, groups with something to show.
        /// </summary>
        public static IEnumerable<MenuSourceItem> Resolve(IEnumerable<MenuSourceItem> items)
        {
            if (items == null)
                yield break;

            foreach (var item in items)
            {
                if (item == null || !item.IsVisible)
                    continue;
                if (item is MenuSourceGroup group && !group.Items.Any(x => x != null && x.IsVisible))
                    continue;

                yield return item;
            }
        }

        /// <summary>
        /// A menu source group for a UIMenu (a command's result): its items execute their actions through execute.
        /// </summary>
        public static MenuSourceGroup ToMenuSource(UIMenu menu, Action<IUICommandResult> execute)
        {
            if (menu == null)
                throw new ArgumentNullException(nameof(menu));

            var items = new List<MenuSourceItem>();
            var subgroup = 0;
            foreach (var item in menu.Items)
            {
                if (item == null)
                    continue;
                if (item.BeginGroup && items.Count > 0)
                    subgroup++;

                MenuSourceItem element;
                switch (item)
                {
                    case UIMenu subMenu:
                        element = ToMenuSource(subMenu, execute);
                        break;
                    case UIMenuItem menuItem:
                        var button = new MenuSourceButton();
                        var action = menuItem.Action;
                        button.Click += (_, _) => execute(action);
                        element = button;
                        break;
                    default:
                        continue;
                }

                element.Caption = item.Caption;
                element.Icon = item.Icon;
                element.Color = item.Color;
                element.Order = items.Count;
                element.Metadata = new MenuSourceItemMetadata(false, subgroup.ToString());
                items.Add(element);
            }

            return new MenuSourceGroup(menu.Caption, items) { Icon = menu.Icon, Color = menu.Color };
        }
    }
}
