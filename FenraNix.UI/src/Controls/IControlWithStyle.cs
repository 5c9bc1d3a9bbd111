/*
 * Contract for a control's colour, font and background colour.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithStyle
    {
        UIColor Color { get; set; }

        UIFont Font { get; set; }

        UIColor BackgroundColor { get; set; }
    }
}
