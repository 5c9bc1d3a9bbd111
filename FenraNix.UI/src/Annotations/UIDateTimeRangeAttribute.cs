using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDateTimeRangeAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIDateTimeRangeAttribute"/> class.
        /// </summary>
        public UIDateTimeRangeAttribute() { }
    }
}
