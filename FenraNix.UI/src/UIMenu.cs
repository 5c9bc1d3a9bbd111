/*
 * A menu that is itself a menu item, so menus can nest, and also a command result that a command
 * can return. Each caption-taking Add overload wraps the given action in a new UIMenuItem, appends
 * it to Items and returns it, so the caller can then set Color or BeginGroup on it. Implementing
 * IEnumerable alongside Add(UIMenuItemBase) allows collection-initializer syntax, and enumeration
 * walks Items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.Collections.ObjectModel;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public class UIMenu : UIMenuItemBase, IEnumerable<UIMenuItemBase>, IUICommandResult
    {
        /// <summary>
        /// Created once and never replaced. Items can be added here directly or through the Add
        /// methods.
        /// </summary>
        public IList<UIMenuItemBase> Items { get; } = new ListCollection<UIMenuItemBase>();

        public UIMenu()
        {
        }
        public UIMenu(string caption) : base(caption)
        {
        }
        public UIMenu(object? icon, string caption) : base(icon, caption)
        {
        }

        /// <summary>
        /// This is the overload that collection initializers call, and it accepts submenus as well
        /// as items.
        /// </summary>
        public void Add(UIMenuItemBase item) => Items.Add(item);
        public void AddRange(IEnumerable<UIMenuItemBase> items) => Items.AddRange(items);

        public UIMenuItem Add(string caption, Action action) => AddCore(new UIMenuItem(caption, action));
        public UIMenuItem Add(string caption, Func<Task> action) => AddCore(new UIMenuItem(caption, action));
        public UIMenuItem Add(string caption, Func<IUICommandResult?> action) => AddCore(new UIMenuItem(caption, action));
        public UIMenuItem Add(string caption, Func<Task<IUICommandResult?>> action) => AddCore(new UIMenuItem(caption, action));
        public UIMenuItem Add(string caption, IUICommandResult action) => AddCore(new UIMenuItem(caption, action));
        public UIMenuItem Add(object? icon, string caption, Action action) => AddCore(new UIMenuItem(icon, caption, action));
        public UIMenuItem Add(object? icon, string caption, Func<Task> action) => AddCore(new UIMenuItem(icon, caption, action));
        public UIMenuItem Add(object? icon, string caption, Func<IUICommandResult?> action) => AddCore(new UIMenuItem(icon, caption, action));
        public UIMenuItem Add(object? icon, string caption, Func<Task<IUICommandResult?>> action) => AddCore(new UIMenuItem(icon, caption, action));
        public UIMenuItem Add(object? icon, string caption, IUICommandResult action) => AddCore(new UIMenuItem(icon, caption, action));
        /// <summary>
        /// Returning the same instance lets callers adjust the newly added item.
        /// </summary>
        private UIMenuItem AddCore(UIMenuItem item)
        {
            Add(item);
            return item;
        }

        #region IEnumerable

        public IEnumerator<UIMenuItemBase> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion
    }
}
