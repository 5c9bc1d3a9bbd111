using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// Describes a method of a component; <see cref="IMemberDescriptor.Type"/> is its return type.
/// </summary>
public interface IMethodDescriptor : IMemberDescriptor
{
    IList<IParameterDescriptor> Parameters { get; }

    object Invoke(object component, object[] arguments);
}
