using System;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.UI.Lookups;

namespace Allaren.UI.Attributes
{
    /// <summary>
    /// A lookup editor over one of the app's dictionaries (<see cref="VendoDictionaryType"/>), single or multiple
    /// (AllarenUIDictionary is the same attribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VendoUIDictionaryAttribute : UIVendoDictionaryAttribute
    {
        public VendoUIDictionaryAttribute(VendoDictionaryType vendoType, bool canClear = false) : base(vendoType, canClear)
        {
        }

        /// <summary>Narrows the dictionary's records (see <see cref="VendoDictionaryLookupVM.RecordFiltersCore"/>).</summary>
        public global::DataFilter RecordFiltersCore { get; set; }

        public override IItemLookup GetItemLookup()
        {
            var lookup = base.GetItemLookup();
            if (RecordFiltersCore != null && lookup is VendoDictionaryLookupVM dictionaryLookup)
                dictionaryLookup.RecordFiltersCore = RecordFiltersCore;
            return lookup;
        }
    }
}
