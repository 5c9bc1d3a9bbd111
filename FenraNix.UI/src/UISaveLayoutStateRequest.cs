/*
 * Data-free command result requesting that layout state be saved.
 */
namespace FenraNix.UI
{
    public class UISaveLayoutStateRequest : IUICommandResult
    {
        public UISaveLayoutStateRequest()
        {
        }
    }
}
