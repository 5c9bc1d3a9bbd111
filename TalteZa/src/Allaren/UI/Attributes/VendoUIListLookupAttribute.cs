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

        /// <summary>The list a search opens: the records of <see cref="ListType"/> to choose one of, as the app's select lists show them.</summary>
        public override object GetDataSource()
        {
            ViewModels.ListVM list;
            try
            {
                list = TalteZa.UI.Lists.VendoListManager.CreateList(ListType);
            }
            catch (NotSupportedException)
            {
                return base.GetDataSource();
            }
            list.EnterAction = null;
            list.SetIsSelectMode(true);
            return list;
        }
    }
}
