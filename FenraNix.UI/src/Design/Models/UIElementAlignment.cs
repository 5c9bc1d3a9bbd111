/*
 * Each axis has a fixed alignment and a property to read it from. All four values are settable and
 * start as null.
 */
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Alignment of an element's content (UIAlignmentAttribute).
    /// </summary>
    public class UIElementAlignment
    {
        public UIAlignment? Horizontal { get; set; }
        public IPropertyDescriptor HorizontalProperty { get; set; }
        public UIAlignment? Vertical { get; set; }
        public IPropertyDescriptor VerticalProperty { get; set; }
    }
}
