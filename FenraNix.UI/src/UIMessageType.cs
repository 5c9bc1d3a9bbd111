/*
 * Severity of a message shown to the user; Info is an alias of Information.
 */
namespace FenraNix.UI;

public enum UIMessageType
{
    None,
    Information,
    Info = Information,
    Success,
    Warning,
    Error,
}
