using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.UI.Lookups;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Creates the lookups of view-model properties: over one of the app's dictionaries, over items the view model gives,
    /// or over a list to choose a record from (AllarenUILookup is the same class).
    /// </summary>
    public static class VendoUILookup
    {
        /// <summary>The records of the dictionary, of the <paramref name="kind"/> when given, narrowed by <paramref name="filter"/>.</summary>
        public static IItemLookup Create(VendoDictionaryType dictionaryType, int? kind = null, bool canClear = false, global::DataFilter filter = null)
        {
            var lookup = new VendoDictionaryLookupVM(dictionaryType, canClear, kind);
            if (filter != null)
                lookup.RecordFiltersCore = filter;
            return lookup;
        }

        public static IItemLookup Create<TItem>(Func<IEnumerable<TItem>> items, bool canClear = true) where TItem : DisplayVM
        {
            return new VendoItemsLookupVM(() => items()?.Cast<DisplayVM>(), canClear);
        }

        public static AllarenListLookup Create<TList>(Func<Task<TList>> listFactory) where TList : ListVM
        {
            return new AllarenListLookup(async () => await listFactory());
        }

        public static AllarenListLookup Create<TList>(Func<TList> listFactory) where TList : ListVM
        {
            return new AllarenListLookup(() => Task.FromResult((ListVM)listFactory()));
        }
    }
}
