using System;
using System.Collections.Generic;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A controller of a model (the model itself or a UIControllerAttribute type) with its events and injections.
    /// </summary>
    public class UIModelController
    {
        public UIControllerDescriptor Descriptor { get; }
        public UIModelEvents Events { get; } = new UIModelEvents();
        public IList<UIPropertyInject> Injections { get; } = new List<UIPropertyInject>();

        public UIModelController(UIControllerDescriptor descriptor)
        {
            Descriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
        }

        public override string ToString() => "Controller: " + Descriptor.ModelType.Name;
    }
}
