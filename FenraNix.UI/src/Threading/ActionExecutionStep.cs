/*
 * Wraps a single delegate as an execution step. Prepare resets the state, Execute runs the
 * delegate through ExecuteCore, records Success, Canceled or Error, and then raises Completed,
 * while Finish marks a step still in progress as Aborted. ExecuteCore chooses the call by matching
 * the delegate's exact type, and passes the cancellation token plus either a progress callback or
 * the step itself as IUIProgress, depending on the signature. Every callback and every Report or
 * DataReport overload ends up raising ProgressChanged, each with differently shaped event args.
 * Execute accepts a dispatcher but does not use it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.Utils;

namespace FenraNix.UI.Threading;

internal class ActionExecutionStep : ExecutionStep, IUIProgress, IProgress<double>
{
    /// <summary>
    /// The delegate to run. Its runtime type must match one of the cases in ExecuteCore, or the run
    /// ends as Error with a NotSupportedException.
    /// </summary>
    private readonly Delegate _method;
    private ExecutionStatus _status;
    private Exception? _exception;

    public override event EventHandler Completed;
    public override event EventHandler<ProgressChangedEventArgs> ProgressChanged;

    public override bool IsDynamicChildPlan => false;
    public override ExecutionPlan? ChildPlan => null;
    public override ExecutionStatus Status => _status;
    public override Exception? Exception => _exception;
    /// <summary>
    /// Both capabilities are decided by UIBackgroundAction from the stored delegate, not by this
    /// step's state.
    /// </summary>
    public override bool CanTrackProgress => UIBackgroundAction.CanTrackProgress(_method);
    public override bool CanCancel => UIBackgroundAction.CanCancel(_method);

    public ActionExecutionStep(string title, Delegate method, ExecutionStepOptions options) : base(title, options)
    {
        Guard.ArgumentNotNull(method, nameof(method));
        _method = method;
    }

    /// <summary>
    /// Clears the previous run's outcome so the same step can be executed again.
    /// </summary>
    internal override void Prepare()
    {
        _status = ExecutionStatus.Pending;
        _exception = null;
    }
    /// <summary>
    /// Exceptions are stored, not rethrown, and this includes the NotSupportedException for an
    /// unmatched delegate. An OperationCanceledException maps to Canceled and anything else maps to
    /// Error. Because of ConfigureAwait(false), the final status and Completed may be set off the
    /// caller's synchronization context.
    /// </summary>
    internal override async Task Execute(SynchronizationContext? dispatcher, CancellationToken token)
    {
        try
        {
            _status = ExecutionStatus.Executing;
            await ExecuteCore(token).ConfigureAwait(false);
            _status = ExecutionStatus.Success;
        }
        catch (Exception exc)
        {
            _exception = exc;
            _status = exc is OperationCanceledException ? ExecutionStatus.Canceled : ExecutionStatus.Error;
        }

        Completed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Only a step whose status still counts as in progress is switched to Aborted, so listeners
    /// get Completed for an interrupted step. A step that already finished is left untouched.
    /// </summary>
    internal override void Finish()
    {
        if (ExecutionPlan.IsInProgress(Status))
        {
            _status = ExecutionStatus.Aborted;
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The match is on the exact delegate type, so a delegate of any other type falls through to
    /// the default case even if its signature is compatible. Synchronous actions run inline on the
    /// calling thread, while Task-returning ones are awaited.
    /// </summary>
    internal virtual async Task ExecuteCore(CancellationToken token)
    {
        switch (_method)
        {
            case Action action:
                action();
                break;
            case Action<CancellationToken> action:
                action(token);
                break;
            case Func<Task> func:
                await func().ConfigureAwait(false);
                break;
            case Func<CancellationToken, Task> func:
                await func(token).ConfigureAwait(false);
                break;

            // Progress-delegate shapes receive the private Raise method as a method-group
            // conversion, so calls from the worker go straight to ProgressChanged.
            case Action<ProgressDelegate> action:
                action(RaiseProgressChanged);
                break;
            case Action<ProgressDelegate, CancellationToken> action:
                action(RaiseProgressChanged, token);
                break;
            case Func<ProgressDelegate, Task> func:
                await func(RaiseProgressChanged).ConfigureAwait(false);
                break;
            case Func<ProgressDelegate, CancellationToken, Task> func:
                await func(RaiseProgressChanged, token).ConfigureAwait(false);
                break;

            case Action<DataProgressDelegate> action:
                action(RaiseDataProgressChanged);
                break;
            case Action<DataProgressDelegate, CancellationToken> action:
                action(RaiseDataProgressChanged, token);
                break;
            case Func<DataProgressDelegate, Task> func:
                await func(RaiseDataProgressChanged).ConfigureAwait(false);
                break;
            case Func<DataProgressDelegate, CancellationToken, Task> func:
                await func(RaiseDataProgressChanged, token).ConfigureAwait(false);
                break;

            case Action<IterateProgressDelegate> action:
                action(RaiseIterateProgressChanged);
                break;
            case Action<IterateProgressDelegate, CancellationToken> action:
                action(RaiseIterateProgressChanged, token);
                break;
            case Func<IterateProgressDelegate, Task> func:
                await func(RaiseIterateProgressChanged).ConfigureAwait(false);
                break;
            case Func<IterateProgressDelegate, CancellationToken, Task> func:
                await func(RaiseIterateProgressChanged, token).ConfigureAwait(false);
                break;

            case Action<IterateDataProgressDelegate> action:
                action(RaiseDataIterateProgressChanged);
                break;
            case Action<IterateDataProgressDelegate, CancellationToken> action:
                action(RaiseDataIterateProgressChanged, token);
                break;
            case Func<IterateDataProgressDelegate, Task> func:
                await func(RaiseDataIterateProgressChanged).ConfigureAwait(false);
                break;
            case Func<IterateDataProgressDelegate, CancellationToken, Task> func:
                await func(RaiseDataIterateProgressChanged, token).ConfigureAwait(false);
                break;

            // These shapes receive the step itself, so the method can call any of the Report or
            // DataReport overloads below.
            case Action<IUIProgress> action:
                action(this);
                break;
            case Action<IUIProgress, CancellationToken> action:
                action(this, token);
                break;
            case Func<IUIProgress, Task> func:
                await func(this).ConfigureAwait(false);
                break;
            case Func<IUIProgress, CancellationToken, Task> func:
                await func(this, token).ConfigureAwait(false);
                break;

            default:
                throw new NotSupportedException("Method type is not supported.");
        }
    }

    /// <summary>
    /// The percent argument is a fraction. For example, 0.5 becomes 50, and the cast truncates, so
    /// 0.999 becomes 99.
    /// </summary>
    private void RaiseProgressChanged(double percent)
    {
        ProgressChanged?.Invoke(this, new ProgressChangedEventArgs((int)(percent * 100), null));
    }
    /// <summary>
    /// Matches the DataProgressDelegate parameter order, which is total first and processed second.
    /// </summary>
    private void RaiseDataProgressChanged(long totalBytes, long processedBytes)
    {
        ProgressChanged?.Invoke(this, new DataProgressChangedEventArgs(totalBytes, processedBytes));
    }
    private void RaiseIterateProgressChanged(object userState, int totalSteps, int currentStep)
    {
        ProgressChanged?.Invoke(this, new IterateProgressChangedEventArgs(userState, totalSteps, currentStep));
    }
    private void RaiseDataIterateProgressChanged(object userState, int totalSteps, int currentStep, long currentStepTotalBytes, long currentStepProcessedBytes)
    {
        ProgressChanged?.Invoke(this, new IterateDataProgressChangedEventArgs(userState, totalSteps, currentStep, currentStepTotalBytes, currentStepProcessedBytes));
    }

    public void Report(double percent)
    {
        ProgressChanged?.Invoke(this, new ProgressChangedEventArgs((int)(percent * 100), null));
    }
    /// <summary>
    /// Maps the fraction onto 100 iteration steps. For example, 0.25 becomes step 25 of 100, which
    /// is 25 percent.
    /// </summary>
    public void Report(double percent, object state)
    {
        ProgressChanged?.Invoke(this, new IterateProgressChangedEventArgs(state, 100, (int)(percent * 100)));
    }
    /// <summary>
    /// Arguments are reordered to the event args order (state, count, step). Step 3 of 10 gives 30
    /// percent.
    /// </summary>
    public void Report(int step, int count)
    {
        ProgressChanged?.Invoke(this, new IterateProgressChangedEventArgs(null, count, step));
    }
    public void Report(int step, int count, object state)
    {
        ProgressChanged?.Invoke(this, new IterateProgressChangedEventArgs(state, count, step));
    }
    /// <summary>
    /// Takes processed before total, which is the reverse of DataProgressChangedEventArgs, so the
    /// order is swapped when passed on.
    /// </summary>
    public void DataReport(long processedBytes, long totalBytes)
    {
        ProgressChanged?.Invoke(this, new DataProgressChangedEventArgs(totalBytes, processedBytes));
    }
    public void DataReport(long processedBytes, long totalBytes, object state)
    {
        ProgressChanged?.Invoke(this, new DataProgressChangedEventArgs(totalBytes, processedBytes));
    }
    /// <summary>
    /// Reports bytes within the current item. For example, step 1 of 4 with 50 of 100 bytes gives
    /// (0.25 + 0.5 / 4) * 100, which is 37 percent.
    /// </summary>
    public void DataReport(int step, int count, long processedBytes, long totalBytes)
    {
        ProgressChanged?.Invoke(this, new IterateDataProgressChangedEventArgs(null, count, step, totalBytes, processedBytes));
    }
    public void DataReport(int step, int count, long processedBytes, long totalBytes, object state)
    {
        ProgressChanged?.Invoke(this, new IterateDataProgressChangedEventArgs(state, count, step, totalBytes, processedBytes));
    }
}
