/*
 * Builds a model descriptor by hand: the component starts as a reflection descriptor of the given
 * type, callers may replace it and fill Members, and Create wraps both in a private descriptor
 * class.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ELMEVEX.Collections.ObjectModel;
    using FenraNix.UI.ComponentModel;
    using ELMEVEX.Utils;

    public class UIModelDescriptorBuilder
    {
        IMemberDescriptor _component;

        public UIModelDescriptorBuilder(Type component)
        {
            _component = ReflectionMemberDescriptor.Create(component.GetTypeInfo());
        }

        public IMemberDescriptor Component
        {
            get => _component;
            set
            {
                // A null component is refused, so replacing it cannot leave the builder without
                // one.
                Guard.ArgumentNotNull(value, nameof(value));
                _component = value;
            }
        }

        public IList<IDataMemberDescriptor> Members { get; } = new List<IDataMemberDescriptor>();

        public IUIModelDescriptor Create()
        {
            // Checks for a null component before building, and throws if there is none.
            if (Component == null)
            {
                throw new Exception("Component is required.");
            }
            // The descriptor gets the same Component instance and a read-only proxy over Members;
            // each call to Create builds a new descriptor.
            return new CustomModelDescriptor
            {
                Component = Component,
                // prevent any changes to the members:
                Members = new ReadOnlyProxyList<IDataMemberDescriptor>(Members),
            };
        }

        class CustomModelDescriptor : IUIModelDescriptor
        {
            public IMemberDescriptor Component { get; set; }

            public IList<IDataMemberDescriptor> Members { get; set; }
        }
    }
}
