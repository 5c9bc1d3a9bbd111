using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Components;

namespace Allaren.UI.Lookups
{
    /// <summary>
    /// Finds the records of a list (<see cref="VendoListType"/>) by their keys: the record type of the list, its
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

            var dataType = Enum.GetValues<TypDanychRekordu>().FirstOrDefault(x => TalteZa.UI.Lists.VendoListManager.GetListType(x) == ListType);
            if (TalteZa.UI.Lists.VendoListManager.GetListType(dataType) != ListType)
                return keys.ToList();

            return Task.Run(() => ListLookupManager.Lookup(dataType, keys.ToList())).GetAwaiter().GetResult().Cast<object>().ToList(); // off the UI thread: its awaits would wait for the thread this blocks
        }
    }
}
