/*
 * Data-type attribute, at most one per property, whose only constructor requires the date-time
 * kind and fixes it through a private setter.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UIDateTimeAttribute : UIDataTypeAttribute
    {
        public UIDateTimeAttribute(UIDateTimeType dateTimeType)
        {
            DateTimeType = dateTimeType;
        }

        public UIDateTimeType DateTimeType { get; private set; }
    }
}
