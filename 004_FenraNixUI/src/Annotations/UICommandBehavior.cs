using System;

namespace FenraNix.UI.Annotations;

/// <summary>
/// What the view does around a command: validate, apply or close the window, and whether the command runs after applying or closing.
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
}
