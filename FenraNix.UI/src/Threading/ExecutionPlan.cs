/*
 * Runs an ordered list of steps, one after another or with some started in the background, and
 * tracks a status that moves from Pending through Executing to Success, Fail or Aborted. Execute
 * and ExecuteAsync reject child plans and plans already running, call Prepare, run ExecuteCore and
 * then Finish; a plan attached to a parent step runs through ExecuteAsChild instead. ExecuteCore
 * raises Started, a progress event before each step and Completed at the end. Progress and
 * completion are also passed up to the parent step, so listeners on an outer plan see nested work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.Utils;

namespace FenraNix.UI.Threading
{
    /// <summary>
    /// Represents the process containing the list of the <see cref="ExecutionStep"/>.
    /// </summary>
    public class ExecutionPlan
    {
        #region Fields

        /// <summary>
        /// Step of an outer plan that runs this plan as its child; null for a top-level plan, which
        /// is the only kind Execute and ExecuteAsync accept.
        /// </summary>
        private ChildExecutionStep _parentStep;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when execution has started.
        /// </summary>
        public event EventHandler Started;
        /// <summary>
        /// Event raised when execution has completed.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Event raised when execution step progress has changed.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        #endregion

        #region Properties

        internal ChildExecutionStep ParentStep
        {
            get { return _parentStep; }
            set
            {
                ThrowInProgress();

                // Walks from the new parent's plan up through each plan's ParentStep?.Plan via
                // CollectionHelper.Recursive; finding this plan there means it would become its
                // own ancestor, so the link is refused. Reparenting is also refused while Pending
                // or Executing.
                if (value != null && CollectionHelper
                        .Recursive(value.Plan, x => x.ParentStep?.Plan)
                        .Contains(this))
                    throw new InvalidOperationException("Try to create recursive plan.");

                _parentStep = value;
            }
        }

        /// <summary>
        /// Gets the title of this plan.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Gets the collection of plans to execute.
        /// </summary>
        public ExecutionStepCollection Steps { get; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        public ExecutionStatus Status { get; private set; }
        /// <summary>
        /// Gets value indicating whether the plan can track the progress.
        /// </summary>
        public bool CanTrackProgress => Steps.Count > 1 || Steps.Any(x => x.CanTrackProgress);
        /// <summary>
        /// Gets value indicating whether the plan can be aborted.
        /// </summary>
        public bool CanCancel => Steps.Count > 1 || Steps.Any(x => x.CanCancel);

        /// <summary>
        /// True for Pending and Executing, so a prepared plan that has not started yet already
        /// blocks a second run or a change of parent.
        /// </summary>
        internal bool InProgress => IsInProgress(Status);
        /// <summary>
        /// Gets the exception occurred during the execution.
        /// </summary>
        public Exception Exception { get; private set; }

        #endregion
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionPlan"/> class.
        /// </summary>
        public ExecutionPlan()
        {
            Steps = new ExecutionStepCollection(this);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionPlan"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        public ExecutionPlan(string title) : this()
        {
            Title = title;
        }

        #endregion
        #region Methods

        #region Execute

        /// <summary>
        /// Executes the plan.
        /// </summary>
        public void Execute() => Execute(CancellationToken.None);
        /// <summary>
        /// Executes the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        public void Execute(CancellationToken token) => Execute(SynchronizationContext.Current, token);
        /// <summary>
        /// Executes execution plan using specified dispatcher and cancellation token.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="token">The token.</param>
        /// <exception cref="InvalidOperationException">Can not execute a child plan. -or- Execution plan is in progress.</exception>
        public void Execute(SynchronizationContext dispatcher, CancellationToken token)
        {
            if (ParentStep != null)
                throw new InvalidOperationException("Can not execute a child plan.");
            ThrowInProgress();

            // Prepare
            Prepare();

            // Execute
            try
            {
                // Runs ExecuteCore on the thread pool and blocks until it ends; the catch swallows
                // whatever Wait throws. Finish then marks the plan Aborted if it never reached a
                // final status, as when the token is already cancelled and Task.Run never starts
                // ExecuteCore.
                var task = Task.Run(() => ExecuteCore(dispatcher, token), token);
                task.Wait();
            }
            catch
            {
                // Do Nothing
            }
            // Final
            Finish();
        }
        /// <summary>
        /// Executes the plan asynchronously.
        /// </summary>
        public Task ExecuteAsync() => ExecuteAsync(CancellationToken.None);
        /// <summary>
        /// Executes the plan asynchronously with cancellation.
        /// </summary>
        /// <param name="token">The token.</param>
        public Task ExecuteAsync(CancellationToken token) => ExecuteAsync(SynchronizationContext.Current, token);
        /// <summary>
        /// Executes the plan asynchronously with cancellation support.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="token">The token.</param>
        public async Task ExecuteAsync(SynchronizationContext dispatcher, CancellationToken token)
        {
            if (ParentStep != null)
                throw new InvalidOperationException("Can not execute a child plan.");
            ThrowInProgress();

            // Prepare
            Prepare();

            // Execute
            await ExecuteCore(dispatcher, token).ConfigureAwait(false);

            // Final
            Finish();
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Clears the result of any earlier run, moves the plan to Pending and prepares every step;
        /// ExecuteAsChild requires this to have run first.
        /// </summary>
        internal void Prepare()
        {
            Exception = null;
            Status = ExecutionStatus.Pending;
            foreach (var ep in Steps)
                ep.Prepare();
        }

        /// <summary>
        /// Entry point for a plan nested in a step: it throws unless Prepare has left the status
        /// Pending, and unlike Execute it neither rejects a parent step nor calls Finish, returning
        /// the running task to the caller.
        /// </summary>
        internal Task ExecuteAsChild(SynchronizationContext dispatcher, CancellationToken token)
        {
            if (Status != ExecutionStatus.Pending)
                throw new InvalidOperationException();
            return Task.Run(() => ExecuteCore(dispatcher, token), token);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Keeps the outcome in nextStatus and exception and publishes them only after every step's
        /// Finish has run, so Completed handlers see the final Status and Exception.
        /// </summary>
        private async Task ExecuteCore(SynchronizationContext dispatcher, CancellationToken token)
        {
            // Prepare
            var nextStatus = ExecutionStatus.Success;
            Exception exception = null;

            List<Tuple<ExecutionStep, Task>> tasks = null;

            try
            {
                Status = ExecutionStatus.Executing;
                CallStarted();

                // Execute step by step
                var stepCount = Steps.Count;
                var i = 0;
                // The loop rereads Steps.Count, so a step added during the run still executes,
                // while progress reports keep the count taken at the start.
                while (i < Steps.Count)
                {
                    var step = Steps[i];
                    var options = step.Options;
                    var target = options.Dispatcher ?? dispatcher;

                    // Cancellation is checked only between steps; a cancelled token stops before
                    // the next step and gives Aborted.
                    if (token.IsCancellationRequested)
                    {
                        nextStatus = ExecutionStatus.Aborted;
                        break;
                    }

                    Task waitAction = null;
                    // A step can wait on async steps started earlier in this run: only their tasks
                    // whose step is not yet in a finished status are kept, then joined with
                    // WhenAll or WhenAny by RequiredAsyncStepsMode; with none left the step starts
                    // at once.
                    if (options.RequiredAsyncSteps != null && options.RequiredAsyncSteps.Count > 0 && tasks != null)
                    {
                        var requiredTasks = tasks.Where(x => !IsFinished(x.Item1.Status) && options.RequiredAsyncSteps.Contains(x.Item1)).Select(x => x.Item2).ToArray();
                        if (requiredTasks.Length > 0)
                        {
                            if (options.RequiredAsyncStepsMode == ExecutionStepWaitMode.All)
                                waitAction = Task.WhenAll(requiredTasks);
                            else
                                waitAction = Task.WhenAny(requiredTasks);
                        }
                    }

                    // Progress is raised before the step is scheduled, with its zero-based index,
                    // e.g. index 1 of 4 for the second step.
                    CallProgressChanged(step, stepCount, i);
                    var step2 = step;
                    var task = Task.Run(async () =>
                    {
                        if (waitAction != null)
                            await waitAction.ConfigureAwait(false);

                        // InvokeEnabled runs the step through target.PostAsync with
                        // ExecutionContext flow suppressed for the post; otherwise the step runs
                        // on the pool thread with target passed along.
                        if (options.InvokeEnabled)
                        {
                            Task t;

                            using (ExecutionContext.SuppressFlow())
                                t = target.PostAsync(() => step2.Execute(target, token));

                            await t.ConfigureAwait(false);
                        }
                        else
                            await step2.Execute(target, token).ConfigureAwait(false);
                    }, token);

                    // An async step is only recorded and the loop moves on at once; e.g. with
                    // steps A (async) and B, B starts while A may still run, unless B lists A in
                    // RequiredAsyncSteps.
                    if (options.AsyncEnabled)
                    {
                        if (tasks == null)
                            tasks = new List<Tuple<ExecutionStep, Task>>();
                        tasks.Add(Tuple.Create(step, task));
                    }
                    else
                    {
                        await task.ConfigureAwait(false);

                        // A failed or aborted sync step ends the plan unless ContinueOnFail is
                        // set; Aborted passes through and any other non-success status becomes
                        // Fail.
                        if (step.Status != ExecutionStatus.Success && !options.ContinueOnFail)
                        {
                            nextStatus = step.Status == ExecutionStatus.Aborted ? ExecutionStatus.Aborted : ExecutionStatus.Fail;
                            exception = step.Exception;
                            break;
                        }
                    }

                    i++;
                }

                // Wait for async tasks
                if (tasks != null)
                {
                    // Async steps are joined even after a break out of the loop; their outcome is
                    // checked only if the sync steps succeeded, and the first failing one in start
                    // order decides status and exception.
                    await Task.WhenAll(tasks.Select(x => x.Item2).ToArray()).ConfigureAwait(false);
                    if (nextStatus == ExecutionStatus.Success)
                    {
                        foreach (var task in tasks)
                        {
                            if (task.Item1.Status != ExecutionStatus.Success && !task.Item1.Options.ContinueOnFail)
                            {
                                nextStatus = task.Item1.Status == ExecutionStatus.Aborted ? ExecutionStatus.Aborted : ExecutionStatus.Fail;
                                exception = task.Item1.Exception;
                                break;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Also reached when an awaited step task was cancelled through the token, since
                // TaskCanceledException is an OperationCanceledException.
                nextStatus = ExecutionStatus.Aborted;
            }
            catch (Exception e)
            {
                nextStatus = ExecutionStatus.Fail;
                exception = e;
            }
            finally
            {
                // Each step's Finish runs whatever the outcome, before the plan's own status
                // changes.
                foreach (var ep in Steps)
                    ep.Finish();
            }

            // Finish
            Exception = exception;
            Status = nextStatus;
            CallCompleted();
        }

        /// <summary>
        /// Acts only when the plan is still Pending or Executing after a run, i.e. ExecuteCore did
        /// not reach its end; it forces Aborted and raises Completed so listeners still get a
        /// completion.
        /// </summary>
        internal void Finish()
        {
            if (InProgress)
            {
                Status = ExecutionStatus.Aborted;
                CallCompleted();
            }
        }

        private void ThrowInProgress()
        {
            if (InProgress)
                throw new InvalidOperationException("Execution plan is in progress.");
        }

        #endregion

        internal static bool IsInProgress(ExecutionStatus status)
        {
            return status == ExecutionStatus.Pending
                   || status == ExecutionStatus.Executing;
        }

        /// <summary>
        /// Final statuses; a step in any of them is no longer awaited by steps that require it.
        /// </summary>
        internal static bool IsFinished(ExecutionStatus status)
        {
            return status == ExecutionStatus.Success
                   || status == ExecutionStatus.Aborted
                   || status == ExecutionStatus.Fail;
        }

        internal void CallStarted()
        {
            Started?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Completion is forwarded to the parent step, so a child plan's end is also reported
        /// through the step that hosts it.
        /// </summary>
        internal void CallCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
            ParentStep?.CallCompleted();
        }
        /// <summary>
        /// The parent step receives the child's own step, index and count unchanged.
        /// </summary>
        internal void CallProgressChanged(ExecutionStep step, int stepCount, int stepIndex)
        {
            ProgressChanged?.Invoke(this, new IterateProgressChangedEventArgs(step, stepCount, stepIndex));
            ParentStep?.CallProgressChanged(step, stepCount, stepIndex);
        }

        #endregion
    }
}
