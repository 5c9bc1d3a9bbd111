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

        #endregion
        #region Constructors

        protected UILookupAttribute()
        { }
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
        public virtual IDisplayProvider GetDisplayProvider()
        {
            return DisplayProviderType != null ? (IDisplayProvider)Activator.CreateInstance(DisplayProviderType) : null;
        }

        #endregion
    }
}
