/*
 * Builds column descriptors for a stored type on demand, by passing that type to the platform's
 * TypeColumnDescriptorProvider each time GetTypeColumnsDescriptor is called.
 */
using System;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components
{
    internal class CustomTypeColumnsDescriptorProvider : ICustomItemTypeColumnsDescriptorProvider
    {
        public UIPlatform Platform { get; }
        public Type Type { get; }

        public CustomTypeColumnsDescriptorProvider(UIPlatform platform, Type type)
        {
            Platform = platform;
            Type = type;
        }

        public ITypeColumnsDescriptor GetTypeColumnsDescriptor()
        {
            return Platform.TypeColumnDescriptorProvider.CreateFromType(Type);
        }
    }
}
