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

        /// <summary>Record filters written as "Property=value" (an attribute cannot take a <see cref="DataFilter"/>).</summary>
        public string[] RecordFilters { get; set; }

        public override IItemLookup GetItemLookup()
        {
            var lookup = base.GetItemLookup();
            var filters = RecordFiltersCore;
            if (RecordFilters != null)
            {
                filters = new global::DataFilter();
                foreach (var filter in RecordFilters)
                {
                    var parts = filter.Split('=', 2);
                    filters.Filters[parts[0].Trim()] = parts.Length > 1 ? parts[1].Trim() : null;
                }
            }
            if (filters != null && lookup is VendoDictionaryLookupVM dictionaryLookup)
                dictionaryLookup.RecordFiltersCore = filters;
            return lookup;
        }
    }
}
