using System;
using System.Threading;
using System.Threading.Tasks;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Runs actions on a <see cref="SynchronizationContext"/> (the UI thread); a null context runs them inline.
    /// </summary>
    public static class SynchronizationContextUtils
    {
        /// <summary>
        /// Runs <paramref name="action"/> on <paramref name="context"/>: inline when the context is null or the current one, else posted.
        /// </summary>
        public static void Run(SynchronizationContext context, Action action)
        {
            if (context == null || context == SynchronizationContext.Current)
                action();
            else
                context.Post(_ => action(), null);
        }

        /// <summary>
        /// Posts <paramref name="action"/> to <paramref name="context"/>; the task completes when the action has run
        /// (with its exception, if it throws). A null context runs the action inline.
        /// </summary>
        public static Task PostAsync(this SynchronizationContext context, Action action)
            => context.PostAsync(() =>
            {
                action();
                return Task.CompletedTask;
            });

        /// <summary>
        /// Posts <paramref name="action"/> to <paramref name="context"/>; the task completes when the task the action
        /// returns has completed. A null context runs the action inline.
        /// </summary>
        public static Task PostAsync(this SynchronizationContext context, Func<Task> action)
        {
            if (context == null)
            {
                try
                {
                    return action() ?? Task.CompletedTask;
                }
                catch (Exception ex)
                {
                    return Task.FromException(ex);
                }
            }

            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            context.Post(async _ =>
            {
                try
                {
                    var task = action();
                    if (task != null)
                        await task;
                    tcs.TrySetResult(null);
                }
                catch (OperationCanceledException ex)
                {
                    tcs.TrySetCanceled(ex.CancellationToken);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }, null);
            return tcs.Task;
        }
    }
}
