using System.Collections.Generic;

/// <summary>
/// Record filters of a dictionary (VendoDictionaries.GetDictionary, the dictionary lookups): the name of a property of the
/// dictionary item and the value it must hold; an item passes when it matches all of them.
/// </summary>
public class DataFilter
{
    public IDictionary<string, object> Filters { get; } = new Dictionary<string, object>();
}
