using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components;

/// <summary>
/// A model that changes the type descriptor the UI builds for it (hides, adds or reconfigures members).
/// </summary>
public interface ITypeDescriptorFilter
{
    ITypeDescriptor Filter(ITypeDescriptor descriptor);
}
