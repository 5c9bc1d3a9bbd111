using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIColorPickerAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIColorPickerAttribute"/> class.
        /// </summary>
        public UIColorPickerAttribute() { }
    }
}
