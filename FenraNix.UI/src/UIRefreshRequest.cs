/*
 * Command result requesting a refresh, optionally scoped to a context object that the
 * parameterless constructor leaves null.
 */
namespace FenraNix.UI;

public class UIRefreshRequest : IUICommandResult
{
    public object? Context { get; }

    public UIRefreshRequest()
    {
    }
    public UIRefreshRequest(object context) => Context = context;
}
