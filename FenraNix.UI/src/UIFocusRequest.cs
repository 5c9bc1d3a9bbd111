/*
 * Command result asking for focus on the control of a named property, optionally within a context.
 * Context stays null with the one-argument constructor.
 */
namespace FenraNix.UI;

public class UIFocusRequest : IUICommandResult
{
    public object? Context { get; }
    public string PropertyName { get; }

    public UIFocusRequest(string propertyName)
    {
        PropertyName = propertyName;
    }
    public UIFocusRequest(object context, string propertyName)
    {
        Context = context;
        PropertyName = propertyName;
    }
}
