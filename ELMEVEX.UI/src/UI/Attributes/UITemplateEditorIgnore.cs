/*
 * Marker attribute for properties, with no members of its own.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UITemplateEditorIgnore : Attribute
    {
    }
}
