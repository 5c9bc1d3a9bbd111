/*
 * Collection base whose insert, replace, remove and clear overrides run a read-only check, then
 * pre-change hooks, the change itself, post-change hooks, and one OnCollectionChanged call per
 * operation. A hook that throws before the change leaves the list untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenraNix.Collections.ObjectModel;

/// <summary>
/// A list with virtual hooks around every change (inserting, inserted, removed, changed) and an overridable read-only state.
/// Derived classes change <see cref="Collection{T}.Items"/> directly to bypass the hooks and the read-only check.
/// </summary>
public class ListCollection<T> : Collection<T>, ICollection<T>
{
    /// <summary>
    /// Because the class re-lists ICollection&lt;T&gt;, this virtual property, not
    /// Collection&lt;T&gt;'s own, answers ICollection&lt;T&gt;.IsReadOnly.
    /// </summary>
    public virtual bool IsReadOnly => false;

    public ListCollection()
    {
    }
    public ListCollection(IList<T> list) : base(list)
    {
    }

    protected override void InsertItem(int index, T item)
    {
        CheckReadOnly();
        OnItemInserting(index, item);
        base.InsertItem(index, item);
        OnItemInserted(index, item);
        OnCollectionChanged();
    }
    protected override void SetItem(int index, T item)
    {
        CheckReadOnly();
        var old = this[index];
        // Replacing runs OnItemInserting for the new item and then OnItemRemoved for the old one,
        // with no OnItemRemoving call for the replaced item.
        OnItemInserting(index, item);
        base.SetItem(index, item);
        OnItemRemoved(index, old);
        OnItemInserted(index, item);
        OnCollectionChanged();
    }
    protected override void RemoveItem(int index)
    {
        CheckReadOnly();
        var item = this[index];
        OnItemRemoving(index, item);
        base.RemoveItem(index);
        OnItemRemoved(index, item);
        OnCollectionChanged();
    }
    protected override void ClearItems()
    {
        CheckReadOnly();
        // Every item gets OnItemRemoving, last to first, before anything is cleared; for a, b, c
        // the order is (2, c), (1, b), (0, a), and OnItemRemoved later follows the same order
        // using the copy taken before the clear.
        for (var i = Count - 1; i >= 0; i--)
            OnItemRemoving(i, this[i]);
        var items = new List<T>(this);
        base.ClearItems();
        for (var i = items.Count - 1; i >= 0; i--)
            OnItemRemoved(i, items[i]);
        OnCollectionChanged();
    }

    protected virtual void OnItemInserting(int index, T item)
    {
    }
    protected virtual void OnItemInserted(int index, T item)
    {
    }
    protected virtual void OnItemRemoving(int index, T item)
    {
    }
    protected virtual void OnItemRemoved(int index, T item)
    {
    }
    protected virtual void OnCollectionChanged()
    {
    }

    private void CheckReadOnly()
    {
        if (IsReadOnly)
            throw new NotSupportedException("The collection is read-only.");
    }
}
