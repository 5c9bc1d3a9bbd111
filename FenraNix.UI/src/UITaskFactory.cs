/*
 * Sends all background work through one replaceable delegate, which is Task.Run by default. It
 * adapts synchronous actions and functions that return a result to the delegate's Func<Task>
 * shape.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace FenraNix.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UITaskFactory
    {
        private static Func<Func<Task>, CancellationToken, Task> s_taskFactory = Task.Run;

        internal static Func<Func<Task>, CancellationToken, Task> TaskFactory
        {
            get => s_taskFactory;
            // The setter rejects null, and the field starts as Task.Run, so Run always has a
            // delegate to call.
            set => s_taskFactory = value ?? throw new ArgumentNullException(nameof(value));
        }

        public static Task Run(Func<Task> action, CancellationToken token = default) => TaskFactory(action, token);
        public static Task Run(Action action, CancellationToken token = default) => TaskFactory(() => { action(); return Task.CompletedTask; }, token);
        public static async Task<TResult> Run<TResult>(Func<TResult> action, CancellationToken token = default)
        {
            var result = default(TResult);
            // The wrapped lambda stores the value in a local, which is read only after the awaited
            // task completes. If the factory never runs the action, the method returns
            // default(TResult).
            await TaskFactory(() => { result = action(); return Task.CompletedTask; }, token).ConfigureAwait(false);
            return result;
        }
        public static async Task<TResult> Run<TResult>(Func<Task<TResult>> action, CancellationToken token = default)
        {
            var result = default(TResult);
            await TaskFactory(async () => { result = await action().ConfigureAwait(false); }, token).ConfigureAwait(false);
            return result;
        }
    }
}
