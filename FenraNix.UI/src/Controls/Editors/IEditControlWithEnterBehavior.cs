/*
 * Standalone contract for a UIKeyboardEnterBehavior setting; it extends no other interface, so
 * editors add it separately.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Editors
{
    public interface IEditControlWithEnterBehavior
    {
        UIKeyboardEnterBehavior KeyboardEnterBehavior { get; set; }
    }
}
