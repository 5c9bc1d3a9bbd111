namespace FenraNix.UI;

/// <summary>
/// What a command returns for the UI to carry out: a message, a question, a window to show, a request, an action...
/// </summary>
public interface IUICommandResult
{
}
