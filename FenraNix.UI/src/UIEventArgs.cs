/*
 * Lets event handlers queue work and command results on their event arguments, then runs those
 * results through a command executor. Each SetResult overload chains a step onto ExecutionTask.
 * That step awaits the previous step, folds its object result into ExecutionResult through
 * SetResultCore, then runs its own action and folds that result in too. InvokeAsync calls a
 * handler's delegates one at a time and awaits the queued steps after each. ExecuteAsync lets a
 * handler run the accumulated result itself.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public class UIEventArgs : EventArgs
    {
        /// <summary>
        /// Set by InvokeAsync before any handler runs; ExecuteAsync refuses to run without it.
        /// </summary>
        internal ICommandExecutor CommandExecutor { get; set; }
        /// <summary>
        /// Tail of the chain built by SetResult; because each step awaits the one before it,
        /// awaiting this waits for every step queued so far.
        /// </summary>
        internal Task ExecutionTask { get; set; }
        internal IUICommandResult ExecutionResult { get; set; }
        public bool IsCancelled { get; private set; }

        public async Task<bool> ExecuteAsync(IUICommandResult command)
        {
            if (CommandExecutor == null)
                throw new InvalidOperationException("Command executor is not set.");

            SetResult(command);

            await ExecutionTask;

            var executionResult = ExecutionResult;
            // A false return from the executor marks the arguments cancelled; with no accumulated
            // result, IsCancelled is left as it was.
            if (executionResult != null && !await CommandExecutor.ExecuteAsync(executionResult))
                IsCancelled = true;

            // Cleared so that later SetResult calls start a fresh chain and InvokeAsync does not
            // execute the same result a second time.
            ExecutionTask = null;
            ExecutionResult = null;

            return !IsCancelled;
        }
        public void Cancel()
        {
            // With nothing queued, the flag is set at once; otherwise a cancellation result is
            // queued behind the pending steps so it is combined after them.
            if (ExecutionTask is null && ExecutionResult is null)
                IsCancelled = true;
            else
                SetResult(UICommand.OperationCancelled());
        }

        public void SetResult(IUICommandResult command)
        {
            var task = ExecutionTask;
            ExecutionTask = new Func<Task>(async () =>
            {
                if (task != null)
                    SetResultCore(await task.TryGetObjectResultAsync());

                SetResultCore(command);
            })();
        }
        public void SetResult(Action action)
        {
            var task = ExecutionTask;
            ExecutionTask = new Func<Task>(async () =>
            {
                if (task != null)
                    SetResultCore(await task.TryGetObjectResultAsync());

                action();
            })();
        }
        public void SetResult(Func<bool> action)
        {
            var task = ExecutionTask;
            ExecutionTask = new Func<Task>(async () =>
            {
                if (task != null)
                    SetResultCore(await task.TryGetObjectResultAsync());

                SetResultCore(action());
            })();
        }
        public void SetResult(Func<IUICommandResult> action)
        {
            var task = ExecutionTask;
            ExecutionTask = new Func<Task>(async () =>
            {
                if (task != null)
                    SetResultCore(await task.TryGetObjectResultAsync());

                SetResultCore(action());
            })();
        }
        /// <summary>
        /// Func&lt;Task&lt;bool&gt;&gt; converts to Func&lt;Task&gt; by delegate covariance, so the
        /// Func&lt;Task&gt; overload still reads the task's bool or command result.
        /// </summary>
        public void SetResult(Func<Task<bool>> action) => SetResult((Func<Task>)action);
        public void SetResult(Func<Task<IUICommandResult>> action) => SetResult((Func<Task>)action);
        public void SetResult(Func<Task> action)
        {
            var task = ExecutionTask;
            ExecutionTask = new Func<Task>(async () =>
            {
                if (task != null)
                    SetResultCore(await task.TryGetObjectResultAsync());

                SetResultCore(await action().TryGetObjectResultAsync());
            })();
        }


        private void SetResultCore(object result)
        {
            // Only a command or false counts: false becomes a cancellation command, while true,
            // null and any other object are ignored.
            var command = result switch
            {
                IUICommandResult c => c,
                false => UICommand.OperationCancelled(),
                _ => null
            };
            if (command != null)
            {
                // For example, queuing command A and then B stores Then(A, B), keeping results in
                // queue order.
                ExecutionResult = ExecutionResult is null ? command : UICommand.Then(ExecutionResult, command);
                if (ExecutionResult is UIOperationCancelled)
                    IsCancelled = true;
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class UIEventHandlerExtensions
    {
        public static IUICommandResult ToCommand<T>(this EventHandler<T> handler, object sender, T e) where T : UIEventArgs
        {
            return new ExecuteEventArgsRequest<T>(handler, sender, e);
        }

        internal static Task<bool> InvokeAsync<T>(this EventHandler<T> handler, object sender, ICommandExecutor commandExecutor) where T : UIEventArgs, new()
        {
            return handler is null ? Task.FromResult(true) : handler.InvokeAsync(sender, new T(), commandExecutor);
        }
        internal static async Task<bool> InvokeAsync<T>(this EventHandler<T> handler, object sender, T e, ICommandExecutor commandExecutor) where T : UIEventArgs
        {
            e.CommandExecutor = commandExecutor;

            // DynamicInvoke wraps any exception a handler throws in a TargetInvocationException.
            var handlers = handler.GetInvocationList();
            for (var i = 0; i < handlers.Length; i++)
            {
                if (i > 0)
                {
                    // Each later handler starts with an empty chain, but IsCancelled carries over.
                    e.ExecutionTask = null;
                    e.ExecutionResult = null;
                }

                var h = handlers[i];
                h.DynamicInvoke(sender, e);

                var task = e.ExecutionTask;
                if (task != null)
                    await task;

                var command = e.ExecutionResult;
                // The first handler that yields a command ends the loop with the executor's
                // answer, and the remaining handlers are not called; without an executor the
                // command is skipped and only IsCancelled decides.
                if (command != null && commandExecutor != null)
                    return await commandExecutor.ExecuteAsync(command);
                if (e.IsCancelled)
                    return false;
            }

            return true;
        }
    }
}
