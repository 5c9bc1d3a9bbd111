/*
 * Empty command result whose only information is its type.
 */
namespace FenraNix.UI;

public class UIApplyRequest : IUICommandResult
{
    public UIApplyRequest()
    {
    }
}
