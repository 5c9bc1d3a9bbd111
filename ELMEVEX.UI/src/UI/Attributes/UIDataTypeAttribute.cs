/*
 * Abstract base for the data-type attributes; only subclasses can construct it.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public abstract class UIDataTypeAttribute : Attribute
    {
        protected UIDataTypeAttribute()
        {
        }
    }
}
