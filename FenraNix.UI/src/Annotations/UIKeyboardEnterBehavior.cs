namespace FenraNix.UI.Annotations;

/// <summary>
/// What the Enter key does in an editor.
/// </summary>
public enum UIKeyboardEnterBehavior
{
    Default,
    Enter,
    NextControl,
    MoveDown,
    Button,
    ExecuteOkAction,
    AcceptNumericAndGoNext,
    NewLine,
    Done,
}
