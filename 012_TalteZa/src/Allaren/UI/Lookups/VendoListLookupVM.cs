using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Components;

namespace Allaren.UI.Lookups
{
    /// <summary>
    /// Finds the records of a list (<see cref="VendoListType"/>) by their keys: the record type of the same name, its
    /// display names through <see cref="ListLookupManager"/> (the lookup cache of the online and offline modes).
    /// </summary>
    public class VendoListLookupVM : IItemLookup
    {
        public VendoListType ListType { get; }

        public VendoListLookupVM(VendoListType listType)
        {
            ListType = listType;
        }

        public IList<object> Lookup(IList<object> keys)
        {
            if (keys == null || keys.Count == 0)
                return new List<object>();

            if (!Enum.TryParse(ListType.ToString(), out TypDanychRekordu dataType))
                return keys.ToList();

            return ListLookupManager.Lookup(dataType, keys.ToList()).GetAwaiter().GetResult().Cast<object>().ToList();
        }
    }
}
