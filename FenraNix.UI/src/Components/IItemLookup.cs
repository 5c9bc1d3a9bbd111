using System.Collections.Generic;

namespace FenraNix.UI.Components;

/// <summary>
/// Finds the items for keys (the value of a lookup editor is a key; the item is shown).
/// </summary>
public interface IItemLookup
{
    IList<object> Lookup(IList<object> keys);
}
