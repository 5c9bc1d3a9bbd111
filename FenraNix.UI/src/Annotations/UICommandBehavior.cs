using System;

namespace FenraNix.UI.Annotations;

/// <summary>
/// What the view does around a command: validate, apply or close the window, and whether the command runs after applying or closing.
/// The older action behaviors (UIActionBehavior) stand here too: those that name these steps are their combinations,
/// the others are flags of their own that the view builder does not act on.
/// </summary>
[Flags]
public enum UICommandBehavior
{
    None = 0,
    Validate = 1,
    Apply = 2,
    Close = 4,
    ExecuteAfterApply = 8,
    ExecuteAfterClose = 16,

    // Older names of combinations of the steps above
    Default = None,
    AsApply = Apply,
    SaveView = Apply,
    Ok = Validate | Apply | Close,
    OkAndClose = Validate | Apply | Close,
    AsOkDialog = Validate | Apply | Close,
    FinishViewModel = Validate | Apply | Close,
    OkAndNotClose = Validate | Apply,
    ValidateAndClose = Validate | Close,
    CloseDialogOk = Apply | Close,
    CloseDialogCancel = Close,
    CloseView = Close,
    CloseForm = Close,
    RequestCloseForm = Close,
    GoBack = Close,
    SimpleCommandWithClose = Apply | Close, // the command first (its checks keep the window open), then closed as Ok: the caller takes the dialog's model
    Clear = Apply | Close,
    DefaultOnEnterOrDismissView = Validate | Apply | Close,

    // Older flags of their own
    Choosing = 1 << 5 | Apply | Close, // a choice in a select list (its Enter, its Clear): it applies and closes the list as CloseDialogOk does
    Dialog = 1 << 7 | Apply | Close, // a select dialog's own command (a report's Choose, Enter, Clear): it closes the dialog as Ok, its lookup takes the choice
    InvokeMethod = 1 << 8,
    InvokeOnFocusedRow = (1 << 9) | Apply, // the focused row is chosen: a closing list closes as Ok (its lookup takes the row)
    Modify = 1 << 10,
    Omittable = 1 << 11,
    ProcessData = 1 << 12,
    ShowAsButton = 1 << 13,
    DefaultAction = 1 << 14,
    OkAfterCommandChange = 1 << 16,
    Return = 1 << 17,
    UseReturnValue = 1 << 18,
}
