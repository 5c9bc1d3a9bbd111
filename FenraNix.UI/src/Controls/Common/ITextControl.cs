/*
 * Visual text contract: text, colour, font and vertical and horizontal alignment.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface ITextControl : IVisualControl
    {
        string Text { get; set; }
        UIColor Color { get; set; }
        UIFont Font { get; set; }
        UIAlignment VerticalTextAlignment { get; set; }
        UIAlignment HorizontalTextAlignment { get; set; }
    }
}
