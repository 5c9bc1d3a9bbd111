/*
 * Text editor contract with a string Value that hides the object Value, plus IsPassword,
 * MaximumLength, UIKeyboard, Placeholder and UIAlignment settings.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Editors
{
    public interface ITextEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new string Value { get; set; }
        bool IsPassword { get; set; }
        int MaximumLength { get; set; }
        UIKeyboard Keyboard { get; set; }
        string Placeholder { get; set; }
        UIAlignment Alignment { get; set; }
    }
}
