using System;
using FenraNix.UI.Annotations;

namespace Allaren.UI.Attributes
{
    /// <summary>
    /// The app's lookup editor of a property: the items come from the lookup the attribute gives (<see cref="UILookupAttribute.GetItemLookup"/>),
    /// or from the view model's property named by <see cref="UILookupAttribute.ItemLookupProperty"/> (AllarenUILookup is the same attribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VendoUILookupAttribute : UILookupAttribute
    {
        public bool IsMultiple { get; set; }

        protected VendoUILookupAttribute()
        {
        }

        public VendoUILookupAttribute(string itemLookupProperty) : base(itemLookupProperty)
        {
        }
    }
}
