/*
 * Contract that hands out an ITypeColumnsDescriptor with its column list.
 */
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components
{
    public interface ICustomItemTypeColumnsDescriptorProvider
    {
        ITypeColumnsDescriptor GetTypeColumnsDescriptor();
    }
}
