/*
 * Class attribute with two optional defaults. The bool properties read false when unset. The Get*
 * methods return the nullable fields, so callers can tell "not given" apart from an explicit
 * false.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UIViewTemplateAttribute : Attribute
    {
        private bool? _hasLabelDefault;
        private bool? _verticalFillDefault;

        public bool HasLabelDefault
        {
            get => _hasLabelDefault.GetValueOrDefault();
            set => _hasLabelDefault = value;
        }
        public bool VerticalFillDefault
        {
            get => _verticalFillDefault.GetValueOrDefault();
            set => _verticalFillDefault = value;
        }

        /// <summary>
        /// Returns null when the value was never assigned, whereas HasLabelDefault would read
        /// false.
        /// </summary>
        public bool? GetHasLabelDefault() => _hasLabelDefault;
        public bool? GetVerticalFillDefault() => _verticalFillDefault;
    }
}
