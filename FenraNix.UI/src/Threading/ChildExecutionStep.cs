/*
 * Runs a nested ExecutionPlan as one step. The plan is either fixed at construction or built at
 * execution time by a provider. Once a child plan exists, Status, Exception, CanTrackProgress and
 * CanCancel come from it, and before that they fall back to this step's own fields. CallCompleted
 * and CallProgressChanged let other code raise this step's events, passing on the child plan's
 * progress as an iteration over its steps.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.Utils;

namespace FenraNix.UI.Threading;

internal sealed class ChildExecutionStep : ExecutionStep
{
    private readonly Func<CancellationToken, ExecutionPlan>? _childPlanProvider;
    private ExecutionPlan? _childPlan;
    private ExecutionStatus _status;
    private Exception? _exception;

    public override event EventHandler Completed;
    public override event EventHandler<ProgressChangedEventArgs> ProgressChanged;

    /// <summary>
    /// A provider exists only for the dynamic constructors. It is what makes Prepare and Execute
    /// rebuild the plan on every run.
    /// </summary>
    public override bool IsDynamicChildPlan => _childPlanProvider != null;
    public override ExecutionPlan? ChildPlan => _childPlan;
    public override ExecutionStatus Status => _childPlan?.Status ?? _status;
    public override Exception? Exception => _childPlan?.Exception ?? _exception;
    public override bool CanTrackProgress => _childPlan?.CanTrackProgress ?? false;
    public override bool CanCancel => _childPlan?.CanCancel ?? false;

    public ChildExecutionStep(string title, Func<CancellationToken, ExecutionPlan> planProvider, ExecutionStepOptions options) : base(title, options)
    {
        Guard.ArgumentNotNull(planProvider, nameof(planProvider));
        _childPlanProvider = planProvider;
    }
    public ChildExecutionStep(string title, Func<ExecutionPlan> planProvider, ExecutionStepOptions options) : base(title, options)
    {
        Guard.ArgumentNotNull(planProvider, nameof(planProvider));
        _childPlanProvider = _ => planProvider();
    }
    public ChildExecutionStep(string title, ExecutionPlan plan, ExecutionStepOptions options) : base(title, options)
    {
        Guard.ArgumentNotNull(plan, nameof(plan));
        _childPlan = plan;
        // A fixed plan is linked to this step once here. The dynamic path links each newly built
        // plan in Execute.
        _childPlan.ParentStep = this;
    }

    internal override void Prepare()
    {
        if (_childPlanProvider != null)
        {
            // Dropping the previous plan makes Status fall back to _status, so a rerun reads
            // Pending until a new plan is built.
            _childPlan = null;
            _status = ExecutionStatus.Pending;
            _exception = null;
        }
        else
            _childPlan!.Prepare();
    }
    internal override async Task Execute(SynchronizationContext? dispatcher, CancellationToken token)
    {
        if (_childPlanProvider != null)
        {
            try
            {
                _status = ExecutionStatus.Executing;
                // The provider receives the token. If building or preparing the plan throws, no
                // child plan exists to report completion, so this step records the outcome and
                // raises Completed itself.
                var plan = _childPlanProvider(token);
                plan.ParentStep = this;
                plan.Prepare();
                _childPlan = plan;
            }
            catch (Exception exc)
            {
                _exception = exc;
                _status = exc is OperationCanceledException ? ExecutionStatus.Canceled : ExecutionStatus.Error;

                Completed?.Invoke(this, EventArgs.Empty);
                return;
            }
        }

        // For a fixed plan, _childPlan was set in the constructor and prepared in Prepare. For a
        // dynamic plan, it was just assigned above.
        await _childPlan!.ExecuteAsChild(dispatcher, token).ConfigureAwait(false);
    }
    /// <summary>
    /// With a child plan, finishing is delegated to it. Without one, a provider that was still
    /// running leaves the step in progress, and that state is turned into Aborted here.
    /// </summary>
    internal override void Finish()
    {
        if (_childPlan != null)
            _childPlan.Finish();
        else if (ExecutionPlan.IsInProgress(_status))
        {
            _status = ExecutionStatus.Aborted;
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public void CallCompleted()
    {
        Completed?.Invoke(this, EventArgs.Empty);
    }
    public void CallProgressChanged(ExecutionStep step, int stepCount, int stepIndex)
    {
        ProgressChanged?.Invoke(this, new IterateProgressChangedEventArgs(step, stepCount, stepIndex));
    }
}
