/*
 * Data-type marker attribute with no settings, at most one per property.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UIPartialAttribute : UIDataTypeAttribute
    {
        public UIPartialAttribute()
        {
        }
    }
}
