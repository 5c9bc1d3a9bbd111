/*
 * Per-step settings: whether the step may run asynchronously and whether to continue on failure,
 * the steps it waits for and the wait mode, and an invoke flag with an optional dispatcher. Each
 * instance creates its own RequiredAsyncSteps list.
 */
using System.Collections.Generic;
using System.Threading;

namespace FenraNix.UI.Threading;

public class ExecutionStepOptions
{
    public IList<ExecutionStep> RequiredAsyncSteps { get; } = new List<ExecutionStep>();

    public bool AsyncEnabled { get; set; }
    public bool ContinueOnFail { get; set; }
    public ExecutionStepWaitMode RequiredAsyncStepsMode { get; set; }

    public bool InvokeEnabled { get; set; }
    public SynchronizationContext? Dispatcher { get; set; }
}
