using System.Threading.Tasks;

namespace FenraNix.UI;

/// <summary>
/// A command that runs with arguments and returns a result for the UI to carry out.
/// </summary>
public interface IUIAsyncCommandWithResult : IUIAsyncCommand
{
    Task<IUICommandResult?> ExecuteAsync(object? arguments);
}
