/*
 * Property attribute whose lookup lists the records of one of the app's dictionaries.
 * GetItemLookup picks the document-series view model for the series type and the general
 * dictionary view model for any other type, passing CanClear to both. GetDataSource returns that
 * same lookup as the list a search opens.
 */
using System;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.UI.Lookups;

namespace Allaren.UI.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIVendoDictionaryAttribute : VendoUILookupAttribute
    {
        public VendoDictionaryType VendoType { get; }
        public bool CanClear { get; }

        public UIVendoDictionaryAttribute(VendoDictionaryType vendoType, bool canClear = false)
        {
            this.VendoType = vendoType;
            this.CanClear = canClear;
            // The lookup's list is chosen from: its focused row's key is the value (as the TalteZa dictionary attribute does).
            DataSourceSelectedItemMember = nameof(VendoDictionaryLookupVM.FocusedRow);
            ValueMember = nameof(ViewModels.DisplayVM.Key);
        }

        public override object GetDataSource() => GetItemLookup();

        public override IItemLookup GetItemLookup()
        {
            // Each call builds a new lookup, and its constructor loads the dictionary's items at
            // once.
            if (this.VendoType == VendoDictionaryType.DocumentsSeries)
                return new VendoDocumentSeriesLookupVM(this.CanClear);

            return new VendoDictionaryLookupVM(this.VendoType, this.CanClear);
        }
    }
}
