/*
 * A menu item that holds child items, optionally with a caption.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// A group of menu items.
    /// </summary>
    public class MenuSourceGroup : MenuSourceItem, IMenuSourceGroup
    {
        public IList<MenuSourceItem> Items { get; }

        public MenuSourceGroup(IList<MenuSourceItem> items)
        {
            // A null list becomes an empty list and a read-only one is copied, so Items can be
            // changed; a writable list is kept and shared with the caller.
            Items = items == null ? new List<MenuSourceItem>() : items.IsReadOnly ? new List<MenuSourceItem>(items) : items;
        }
        public MenuSourceGroup(string caption, IList<MenuSourceItem> items)
            : this(items)
        {
            Caption = caption;
        }
    }
}
