/*
 * Wraps one of four callback shapes (synchronous or asynchronous, with or without a follow-up
 * result) into one object. Each constructor converts its callback into the single stored delegate,
 * so ExecuteAsync can run any of them the same way and get an optional IUICommandResult back.
 */
using System;
using System.Threading.Tasks;

namespace FenraNix.UI;

public class UIAction : IUICommandResult
{
    /// <summary>
    /// Every constructor stores its callback here in one form, and ExecuteAsync simply invokes it.
    /// </summary>
    private readonly Func<Task<IUICommandResult?>> _delegate;

    public UIAction(Action action)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        // The synchronous callback runs inline on the calling thread, and the null result means no
        // follow-up command. Because this lambda is not async, an exception from action escapes
        // ExecuteAsync directly rather than through the returned Task.
        _delegate = () =>
        {
            action();
            return Task.FromResult<IUICommandResult?>(null);
        };
    }

    public UIAction(Func<Task> action)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        // ConfigureAwait(false) lets the continuation that returns null resume off the caller's
        // synchronization context.
        _delegate = async () =>
        {
            await action().ConfigureAwait(false);
            return null;
        };
    }

    public UIAction(Func<IUICommandResult?> action)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        _delegate = () => Task.FromResult(action());
    }

    public UIAction(Func<Task<IUICommandResult?>> action)
    {
        _delegate = action ?? throw new ArgumentNullException(nameof(action));
    }

    public Task<IUICommandResult?> ExecuteAsync() => _delegate();

    /// <summary>
    /// These conversions let a lambda or method group be passed where a UIAction is expected. A
    /// null delegate converts to null instead of reaching the throwing constructor.
    /// </summary>
    public static implicit operator UIAction?(Action? action) => action != null ? new UIAction(action) : null;

    public static implicit operator UIAction?(Func<Task>? action) => action != null ? new UIAction(action) : null;

    public static implicit operator UIAction?(Func<IUICommandResult?>? action) => action != null ? new UIAction(action) : null;

    public static implicit operator UIAction?(Func<Task<IUICommandResult?>>? action) => action != null ? new UIAction(action) : null;

    /// <summary>
    /// Chooses the constructor by the delegate's runtime type. A null delegate, or a type not
    /// listed here such as Action&lt;int&gt;, falls through to null.
    /// </summary>
    internal static UIAction? TryCast(Delegate? del)
    {
        return del switch
        {
            Func<IUICommandResult?> a => new UIAction(a),
            Func<Task<IUICommandResult?>> a => new UIAction(a),
            Func<Task> a => new UIAction(a),
            Action a => new UIAction(a),
            _ => null
        };
    }
}
