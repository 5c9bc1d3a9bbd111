/*
 * Text-area editor contract with a string Value, MaximumLength, Placeholder, and minimum and
 * maximum heights as int line counts.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface ITextAreaEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new string Value { get; set; }
        int MaximumLength { get; set; }
        int MinimumHeightLines { get; set; }
        int MaximumHeightLines { get; set; }
        string Placeholder { get; set; }
    }
}
