using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components;

/// <summary>
/// A data source that describes the type of its items.
/// </summary>
public interface ICustomItemTypeDescriptorProvider
{
    ITypeDescriptor CreateItemTypeDescriptor();
}
