namespace ELMEVEX.UI.Attributes
{
    using System;
    using ELMEVEX.Collections.ObjectModel;
    using ELMEVEX.ComponentModel;
    using ELMEVEX.Utils;

    [AttributeUsage(AttributeTargets.Property)]
    public class UILookupAttribute : UIDictionaryAttribute
    {
        // properties for filter and selected item in data source:
        public string DataSourceSelectedItemMember { get; set; }

        public string DataSourceFilterMember { get; set; }

        // sometimes you need custom way to find item by id:
        public Type ItemLookupType { get; set; }

        protected UILookupAttribute()
        {
        }

        public UILookupAttribute(string dataSourceProperty) :
            base(dataSourceProperty)
        {
        }

        public virtual IItemLookup GetItemLookup()
        {
            if (ItemLookupType == null)
            {
                return null;
            }
            return (IItemLookup)Activator.CreateInstance(ItemLookupType);
        }
    }
}
