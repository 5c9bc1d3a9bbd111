using System.Threading.Tasks;

namespace FenraNix.UI;

/// <summary>
/// A command result that invokes an event handler of UIEventArgs with the executor of the current view.
/// </summary>
internal interface IExecuteEventArgsRequest : IUICommandResult
{
    Task<bool> InvokeAsync(ICommandExecutor commandExecutor);
}
