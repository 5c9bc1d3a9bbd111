/*
 * Holds an optional horizontal and vertical alignment, given either as fixed UIAlignment values or
 * as property names. Nullable backing fields separate "not given" from the enum's default value.
 * HasHorizontal and HasVertical expose that difference, while the getters fall back to
 * default(UIAlignment).
 */
using System.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UIAlignmentAttribute : UIAttribute
    {
        /// <summary>
        /// Null means not given; assigning Horizontal, even to the default value, makes
        /// HasHorizontal true.
        /// </summary>
        private UIAlignment? _horizontal;
        private UIAlignment? _vertical;

        public bool HasHorizontal => _horizontal.HasValue;
        public UIAlignment Horizontal
        {
            get => _horizontal.GetValueOrDefault();
            set => _horizontal = value;
        }
        public string HorizontalProperty { get; set; }

        public bool HasVertical => _vertical.HasValue;
        public UIAlignment Vertical
        {
            get => _vertical.GetValueOrDefault();
            set => _vertical = value;
        }
        public string VerticalProperty { get; set; }

        public UIAlignmentAttribute(UIAlignment horizontal)
        {
            _horizontal = horizontal;
        }
        public UIAlignmentAttribute(UIAlignment horizontal, UIAlignment vertical)
        {
            _horizontal = horizontal;
            _vertical = vertical;
        }
        /// <summary>
        /// Leaves both alignment fields null. For example, new UIAlignmentAttribute("Align") gives
        /// HasHorizontal false and HorizontalProperty "Align".
        /// </summary>
        public UIAlignmentAttribute(string horizontalProperty)
        {
            HorizontalProperty = horizontalProperty;
        }
        public UIAlignmentAttribute(string horizontalProperty, string verticalProperty)
        {
            HorizontalProperty = horizontalProperty;
            VerticalProperty = verticalProperty;
        }
    }
}
