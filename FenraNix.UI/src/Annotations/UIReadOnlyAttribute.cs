/*
 * Class-level read-only flag, given either as a fixed value or as a property name. Each
 * constructor sets only one, leaving the other false or null.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UIReadOnlyAttribute : Attribute
    {
        public bool IsReadOnly { get; set; }
        public string IsReadOnlyProperty { get; set; }

        public UIReadOnlyAttribute(bool isReadOnly) => IsReadOnly = isReadOnly;
        public UIReadOnlyAttribute(string isReadOnlyProperty) => IsReadOnlyProperty = isReadOnlyProperty;
    }
}
