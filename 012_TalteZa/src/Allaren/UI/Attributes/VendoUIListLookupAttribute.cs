using System;
using FenraNix.UI.Components;
using Allaren.UI.Lookups;

namespace Allaren.UI.Attributes
{
    /// <summary>
    /// A lookup editor whose items are the records of one of the app's lists (<see cref="VendoListType"/>)
    /// (AllarenUIListLookup is the same attribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VendoUIListLookupAttribute : VendoUILookupAttribute
    {
        public VendoListType ListType { get; }

        public VendoUIListLookupAttribute(VendoListType listType)
        {
            ListType = listType;
            DataSourceSelectedItemMember = nameof(ViewModels.ListVM.FocusedItemKey);
        }

        public override IItemLookup GetItemLookup() => new VendoListLookupVM(ListType);
    }
}
