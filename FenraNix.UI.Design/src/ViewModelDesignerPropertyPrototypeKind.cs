namespace FenraNix.UI.Design;

/// <summary>
/// Specifies the common category used to group properties in the designer or runtime UI.
/// </summary>
/// <remarks>Use this enumeration to organize properties into logical groups, such as separating primitive
/// values from navigation properties or actions. This can help improve readability and usability when presenting
/// complex models in a designer or runtime interface.</remarks>
public enum ViewModelDesignerPropertyPrototypeKind
{
    /// <summary>
    /// Represents simple, built-in types such as int, string, and bool.
    /// </summary>
    Primitive,

    /// <summary>
    /// Represents properties related to editing or gridManagement.
    /// </summary>
    Editor,

    /// <summary>
    /// Represents properties affecting the appearance of the property.
    /// </summary>
    Visual,

    /// <summary>
    /// Represents collections of related items.
    /// </summary>
    Collection,

    /// <summary>
    /// Represents associations or references to other entities.
    /// </summary>
    Navigation,

    /// <summary>
    /// Represents properties that control layout or positioning.
    /// </summary>
    Layout,

    /// <summary>
    /// Represents executable operation or command.
    /// </summary>
    Action,

    /// <summary>
    /// Represents attributes that style a view (font, colours).
    /// </summary>
    ViewStyle,

    /// <summary>
    /// Represents a definition of properties (a property that holds other properties).
    /// </summary>
    Properties,

    /// <summary>
    /// Represents a definition (group) that other properties refer to.
    /// </summary>
    Define
}
