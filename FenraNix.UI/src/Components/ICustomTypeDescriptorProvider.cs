using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components;

/// <summary>
/// A model that describes its own properties and methods instead of its reflected ones.
/// </summary>
public interface ICustomTypeDescriptorProvider
{
    ITypeDescriptor GetTypeDescriptor();
}
