using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UISeparatorAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UISeparatorAttribute"/> class.
        /// </summary>
        public UISeparatorAttribute() { }
    }
}
