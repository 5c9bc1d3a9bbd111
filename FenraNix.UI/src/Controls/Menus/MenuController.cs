/*
 * Keeps a window's list of menus and a cached merge of them, and tells listeners when that list
 * changes. Every insert, replace, remove or clear on Menus goes through MenuCollection, which
 * drops the cache. It then either raises MenuChanged at once or, between BeginEdit and EndEdit,
 * marks a pending change that the outermost EndEdit raises once. After Dispose no event is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// The menus attached to a window (one per view section); MergedMenu joins them, MenuChanged tells the window to show it again.
    /// Between BeginEdit and EndEdit changes are collected and raised once.
    /// </summary>
    public class MenuController : IDisposable
    {
        private int _editLevel;
        private bool _changed;
        private MenuSource _mergedMenu;

        public event EventHandler MenuChanged;

        public IList<MenuSource> Menus { get; }
        /// <summary>
        /// Merged on first read and cached until Menus itself changes; edits inside a MenuSource
        /// already in the list do not clear the cache.
        /// </summary>
        public MenuSource MergedMenu => _mergedMenu ??= MenuSource.Merge(Menus);
        public bool IsDisposed { get; private set; }

        public MenuController()
        {
            Menus = new MenuCollection(this);
        }

        public void BeginEdit() => _editLevel++;
        public void EndEdit()
        {
            // Extra EndEdit calls never take the level below zero; e.g. Begin, Begin, change, End,
            // End raises MenuChanged once, at the second End.
            if (_editLevel > 0)
                _editLevel--;
            if (_editLevel == 0 && _changed)
                RaiseMenuChanged();
        }

        private void OnMenusChanged()
        {
            _mergedMenu = null;
            _changed = true;
            if (_editLevel == 0)
                RaiseMenuChanged();
        }
        private void RaiseMenuChanged()
        {
            // The flag is cleared before the dispose check, so a disposed controller drops its
            // pending change too.
            _changed = false;
            if (!IsDisposed)
                MenuChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            IsDisposed = true;
            // Dropping the handlers releases the controller's references to its subscribers.
            MenuChanged = null;
        }

        private class MenuCollection : Collection<MenuSource>
        {
            private readonly MenuController _owner;

            public MenuCollection(MenuController owner) => _owner = owner;

            protected override void InsertItem(int index, MenuSource item) { base.InsertItem(index, item); _owner.OnMenusChanged(); }
            protected override void SetItem(int index, MenuSource item) { base.SetItem(index, item); _owner.OnMenusChanged(); }
            protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.OnMenusChanged(); }
            protected override void ClearItems() { base.ClearItems(); _owner.OnMenusChanged(); }
        }
    }
}
