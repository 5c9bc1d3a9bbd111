/*
 * Visual check button contract with the same font and icon layout flags.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface ICheckButtonControl : IVisualControl, ICheckButton
    {
        UIFont Font { get; set; }
        bool IconOnly { get; set; }
        bool IconOnTop { get; set; }
    }
}
