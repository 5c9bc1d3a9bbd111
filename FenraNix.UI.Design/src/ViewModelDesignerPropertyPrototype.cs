/*
 * Describes one property template the designer offers, with the name, CLR type, kind and optional
 * attribute type fixed at construction.
 */
using System;

namespace FenraNix.UI.Design;

internal class ViewModelDesignerPropertyPrototype
{
    public string Name { get; }
    public Type PropertyType { get; }
    public ViewModelDesignerPropertyPrototypeKind Kind { get; }
    public Type AttributeType { get; }
    /// <summary>
    /// The only settable member, left null by the constructor.
    /// </summary>
    public Type AttributeDesignerType { get; set; }

    public ViewModelDesignerPropertyPrototype(Type propertyType, string name, ViewModelDesignerPropertyPrototypeKind kind, Type attributeType)
    {
        Name = name;
        PropertyType = propertyType;
        AttributeType = attributeType;
        Kind = kind;
    }
}
