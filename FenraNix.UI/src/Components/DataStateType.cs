namespace FenraNix.UI.Components;

/// <summary>
/// The state of validated data; ordered, the highest entry gives the state of its parents.
/// </summary>
public enum DataStateType
{
    None,
    OK = None,
    Success,
    Saved = Success,
    Information,
    Warning,
    Error,
    Critical,
    Unknown,

    // The older names
    Ok = None, Valid = Success, Invalid = Error,
}
