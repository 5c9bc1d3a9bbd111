/*
 * Holds each style aspect twice, as a constant value and as a member that supplies the value; a
 * style is empty only when no aspect has either form.
 */
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Font, colors and background image of an element; constant or bound to members.
    /// </summary>
    public class UIElementStyle
    {
        public UIFont Font { get; set; }
        public IPropertyDescriptor FontMember { get; set; }
        public UIColor Color { get; set; }
        public IPropertyDescriptor ColorMember { get; set; }
        public UIColor BackgroundColor { get; set; }
        public IPropertyDescriptor BackgroundColorMember { get; set; }
        public object BackgroundImage { get; set; }
        public IPropertyDescriptor BackgroundImageMember { get; set; }

        /// <summary>
        /// Font and colors are checked through IsDefault, the image and the members through null,
        /// so setting any one of the eight makes the style non-empty.
        /// </summary>
        public bool IsEmpty => Font.IsDefault && FontMember == null && Color.IsDefault && ColorMember == null && BackgroundColor.IsDefault && BackgroundColorMember == null && BackgroundImage == null && BackgroundImageMember == null;
    }
}
