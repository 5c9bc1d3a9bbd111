using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A controller property that receives a value from the view when the controller is attached (UIInjectAttribute).
    /// </summary>
    public class UIPropertyInject
    {
        public UIInjectSource Source { get; }
        public IPropertyDescriptor Property { get; }

        public UIPropertyInject(UIInjectSource source, IPropertyDescriptor property)
        {
            Source = source;
            Property = property ?? throw new ArgumentNullException(nameof(property));
        }

        public override string ToString() => Source + " -> " + Property.Name;
    }
}
