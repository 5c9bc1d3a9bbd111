using System;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// A property descriptor that can report changes of the property value of a component.
/// </summary>
public interface INotifyPropertyDescriptor : IPropertyDescriptor
{
    /// <summary>Subscribes the handler; returns false when the component does not report changes.</summary>
    bool AddValueChanged(object component, EventHandler handler);

    bool RemoveValueChanged(object component, EventHandler handler);
}
