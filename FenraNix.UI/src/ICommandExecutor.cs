using System.Threading.Tasks;

namespace FenraNix.UI;

/// <summary>
/// Carries out a command result in a context (a view section); returns false when the chain stops.
/// </summary>
public interface ICommandExecutor
{
    Task<bool> ExecuteAsync(IUICommandResult result);
}
