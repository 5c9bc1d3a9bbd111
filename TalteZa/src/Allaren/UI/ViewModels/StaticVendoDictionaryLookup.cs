using System.Collections.Generic;
using Allaren.UI.Lookups;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A lookup over a fixed set of items (a dictionary the view model computes once, e.g. the article kinds of a document kind).
    /// </summary>
    public class StaticVendoDictionaryLookup : VendoItemsLookupVM
    {
        public StaticVendoDictionaryLookup(IList<DisplayVM> items, bool canClear = true)
            : base(() => items, canClear)
        {
        }
    }
}
