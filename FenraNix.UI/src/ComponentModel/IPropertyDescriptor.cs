using System;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// Describes a property of a component with delegates to read and (when not read-only) write its value.
/// </summary>
public interface IPropertyDescriptor : IMemberDescriptor
{
    Func<object, object> Getter { get; }

    /// <summary>The setter, or null when the property is read-only.</summary>
    Action<object, object> Setter { get; }
}
