/*
 * Command result requesting a window close with an optional nullable result. Force stays false
 * unless the two-argument constructor sets it.
 */
namespace FenraNix.UI;

public class UIWindowCloseRequest : IUICommandResult
{
    public bool? Result { get; }
    public bool Force { get; }

    public UIWindowCloseRequest(bool? result = null)
    {
        Result = result;
    }
    public UIWindowCloseRequest(bool? result, bool force)
    {
        Result = result;
        Force = force;
    }
}
