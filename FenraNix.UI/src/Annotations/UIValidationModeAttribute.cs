/*
 * Sealed class attribute that fixes a validation mode through its constructor; the mode is
 * read-only afterwards.
 */
using System;
namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UIValidationModeAttribute : Attribute
    {
        public UIValidationMode Mode { get; }

        public UIValidationModeAttribute(UIValidationMode mode) => Mode = mode;
    }
}
