using System;
using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// Describes a member (type, property, method or field) of a component: its name, type and attributes.
/// </summary>
public interface IMemberDescriptor
{
    /// <summary>The type that declares the member.</summary>
    Type ComponentType { get; }

    /// <summary>The type of the member (the property type, the method return type, the type itself).</summary>
    Type Type { get; }

    string Name { get; }

    IList<Attribute> Attributes { get; }
}
