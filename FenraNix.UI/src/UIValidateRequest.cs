/*
 * Data-free command result requesting validation.
 */
namespace FenraNix.UI
{
    public class UIValidateRequest : IUICommandResult
    {
        public UIValidateRequest()
        {
        }
    }
}
