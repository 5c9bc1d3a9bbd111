using System;

namespace FenraNix.Collections.ObjectModel;

/// <summary>
/// A list whose items belong to one owner: an item added gets the owner set, an item removed loses it,
/// and an item of another owner can not be added.
/// </summary>
public class OwnerListCollection<TOwner, T> : ListCollection<T>
    where TOwner : class
    where T : class
{
    private readonly Func<T, TOwner> _getOwner;
    private readonly Action<T, TOwner> _setOwner;

    public TOwner Owner { get; }

    public OwnerListCollection(TOwner owner, Func<T, TOwner> getOwner, Action<T, TOwner> setOwner)
    {
        Owner = owner ?? throw new ArgumentNullException(nameof(owner));
        _getOwner = getOwner ?? throw new ArgumentNullException(nameof(getOwner));
        _setOwner = setOwner ?? throw new ArgumentNullException(nameof(setOwner));
    }

    protected override void OnItemInserting(int index, T item)
    {
        if (item == null)
            throw new ArgumentNullException(nameof(item));
        var owner = _getOwner(item);
        if (owner != null && !ReferenceEquals(owner, Owner))
            throw new InvalidOperationException("The item belongs to another owner.");
        base.OnItemInserting(index, item);
    }
    protected override void OnItemInserted(int index, T item)
    {
        _setOwner(item, Owner);
        base.OnItemInserted(index, item);
    }
    protected override void OnItemRemoved(int index, T item)
    {
        _setOwner(item, null);
        base.OnItemRemoved(index, item);
    }
}
