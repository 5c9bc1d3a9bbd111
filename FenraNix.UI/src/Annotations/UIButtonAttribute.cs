using System;
using FenraNix.Utils;
using FenraNix.UI.Components;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIButtonAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIButtonAttribute"/> class.
        /// </summary>
        public UIButtonAttribute() { }
    }
}
