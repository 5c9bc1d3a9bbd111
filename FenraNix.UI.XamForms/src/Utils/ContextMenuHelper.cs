/*
 * Runs context-menu items: a button is clicked directly, and a group opens its child items in a
 * popup dialog.
 */
using System.Collections.Generic;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.XamForms.Controls.Menus;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Utils
{
    internal static class ContextMenuHelper
    {
        public static object MoreIcon => ImageSource.FromResource("FenraNix.UI.XamForms.Resources.more_icon.png", typeof(ContextMenuHelper));
        public static object MoreIconBlack => ImageSource.FromResource("FenraNix.UI.XamForms.Resources.more_icon_black.png", typeof(ContextMenuHelper));

        public static void Execute(this MenuSourceItem item)
        {
            // Any item that isn't a MenuSourceButton is cast to MenuSourceGroup, so any other item
            // type throws InvalidCastException.
            if (item is MenuSourceButton button)
                button.OnClick(null);
            else
                Show(null, ((MenuSourceGroup)item).Items);
        }
        /// <summary>
        /// Each call creates a fresh PopupMenuScreen.
        /// </summary>
        public static void Show(object button, IList<MenuSourceItem> items)
        {
            var popup = new PopupMenuScreen(items);
            popup.ShowDialog();
        }
    }
}
