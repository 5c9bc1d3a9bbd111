using System.Collections.Generic;
using System.Linq;
using TalteZa.Entities;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Lookups
{
    /// <summary>
    /// Finds the records of an entity type by their keys: each as a <see cref="DisplayVM"/> (Key, Display) with the record's
    /// display name from <see cref="ListLookupManager"/> (the lookup cache of the online and offline modes).
    /// </summary>
    public class AllarenItemsLookup<TEntity> : IItemLookup where TEntity : ILogicEntity, new()
    {
        public IList<object> Lookup(IList<object> keys)
        {
            if (keys == null || keys.Count == 0)
                return new List<object>();

            return ListLookupManager.Lookup(new TEntity().GetDataType(), keys).GetAwaiter().GetResult()
                .Select(x => (object)new DisplayVM(x.Key, x.DisplayName))
                .ToList();
        }
    }
}
