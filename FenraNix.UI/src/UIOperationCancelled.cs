/*
 * Data-free command result that signals the operation was cancelled.
 */
namespace FenraNix.UI
{
    public class UIOperationCancelled : IUICommandResult
    {

    }
}
