/*
 * Marks a property with a UIDateTimeType. The parameterless constructor leaves it at the enum's
 * default, and it has no setter to change it later.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDateTimeAttribute : UIDataTypeAttribute
    {
        #region Properties

        public UIDateTimeType DateTimeType { get; }

        #endregion
        #region Constructors

        public UIDateTimeAttribute() { }
        public UIDateTimeAttribute(UIDateTimeType dateTimeType)
        {
            this.DateTimeType = dateTimeType;
        }

        #endregion
    }
}
