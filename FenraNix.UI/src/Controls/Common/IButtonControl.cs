/*
 * Visual button contract adding a font and icon-only or icon-above-text flags.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface IButtonControl : IVisualControl, IButton, IMenuElement
    {
        UIFont Font { get; set; }
        bool IconOnly { get; set; }
        bool IconOnTop { get; set; }
    }
}
