using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIProgressAttribute : UIDataTypeAttribute
    {
        // Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="UIProgressAttribute"/> class.
        /// </summary>
        public UIProgressAttribute() { }
    }
}
