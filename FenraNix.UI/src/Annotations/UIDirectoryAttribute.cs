using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDirectoryAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIDirectoryAttribute"/> class.
        /// </summary>
        public UIDirectoryAttribute() { }
    }
}
