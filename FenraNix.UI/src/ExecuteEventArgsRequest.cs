using System;
using System.Threading.Tasks;

namespace FenraNix.UI;

/// <summary>
/// Invokes an event handler (with its sender and arguments) when the UI carries the command out.
/// </summary>
internal sealed class ExecuteEventArgsRequest<T> : IExecuteEventArgsRequest where T : UIEventArgs
{
    private readonly EventHandler<T> _handler;
    private readonly object _sender;
    private readonly T _e;

    public ExecuteEventArgsRequest(EventHandler<T> handler, object sender, T e)
    {
        _handler = handler;
        _sender = sender;
        _e = e;
    }

    public Task<bool> InvokeAsync(ICommandExecutor commandExecutor) => _handler.InvokeAsync(_sender, _e, commandExecutor);
}
