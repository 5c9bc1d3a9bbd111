/*
 * Label contract: text, font, colour, vertical and horizontal alignment and auto-sizing, with the
 * link behaviour of IControlWithLink.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface ILabelControl : IVisualControl, IControlWithLink
    {
        string Text { get; set; }
        UIFont Font { get; set; }
        UIColor Color { get; set; }
        UIAlignment VerticalTextAlignment { get; set; }
        UIAlignment HorizontalTextAlignment { get; set; }
        bool AutoSize { get; set; }
    }
}
