/*
 * Hooks a button's Click event so that each click asks the current app context to show a context
 * menu built from the given items and optional title.
 */
using System.Collections.Generic;
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.Controls
{
    internal static class ButtonExtensions
    {
        public static void RegisterShowContextMenu(this IButton button, IList<MenuSourceItem> menuItems, string title = null)
        {
            button.Click += (_, _) => UIAppContext.Current.ShowContextMenuAsync(button, menuItems, title);
        }
    }
}
