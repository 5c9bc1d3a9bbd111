using System;
using FenraNix.UI.Components;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UILookupAttribute : UIDataTypeAttribute
    {
        #region Properties

        // ItemLookup

        public IItemLookup ItemLookup { get; protected set; }
        public Type ItemLookupType { get; set; }
        [RelatedProperty(typeof(IItemLookup), IsOneWay = true)]
        public string ItemLookupProperty { get; set; }

        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public Type DisplayProviderType { get; set; }

        // Members of the older release (ELMEVEX UILookupAttribute : UIDictionaryAttribute) that callers set
        public string DataSourceSelectedItemMember { get; set; }
        public string DataSourceFilterMember { get; set; }
        public bool AllowNull { get; set; }

        #endregion
        #region Constructors

        protected UILookupAttribute()
        { }
        /// <param name="itemLookupProperty">The property holding the item lookup; older callers name the data source the item is chosen from (with DataSourceSelectedItemMember): such a property is not bound as the item lookup.</param>
        public UILookupAttribute(string itemLookupProperty)
        {
            this.ItemLookupProperty = itemLookupProperty;
        }
        public UILookupAttribute(Type itemLookupType)
        {
            this.ItemLookupType = itemLookupType;
        }

        #endregion
        #region Methods

        public virtual IItemLookup GetItemLookup()
        {
            if (ItemLookup != null)
                return ItemLookup;

            return ItemLookupType != null ? (IItemLookup)Activator.CreateInstance(ItemLookupType) : null;
        }
        /// <summary>
        /// The list view model the lookup opens to choose an item (none by default).
        /// </summary>
        public virtual object GetDataSource() => null;
        public virtual IDisplayProvider GetDisplayProvider()
        {
            return DisplayProviderType != null ? (IDisplayProvider)Activator.CreateInstance(DisplayProviderType) : null;
        }

        #endregion
    }
}
