using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// Describes a type with the properties and methods that the UI uses.
/// </summary>
public interface ITypeDescriptor : IMemberDescriptor
{
    IList<IPropertyDescriptor> Properties { get; }
    IList<IMethodDescriptor> Methods { get; }
}
