using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIControlAttribute : UIDataTypeAttribute
    {
        // Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="UIControlAttribute"/> class.
        /// </summary>
        public UIControlAttribute() { }
    }
}
