/*
 * Editor contract whose nullable bool Value hides the object Value of IEditControl, next to
 * Checked, ThreeState and Text.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface ICheckEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new bool? Value { get; set; }
        bool Checked { get; set; }
        bool ThreeState { get; set; }
        string Text { get; set; }
    }
}
