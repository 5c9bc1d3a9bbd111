/*
 * A command that can also run asynchronously and return a task.
 */
using System.Threading.Tasks;

namespace FenraNix.UI;

public interface IUIAsyncCommand : IUICommand
{
    Task ExecuteAsync();
}
