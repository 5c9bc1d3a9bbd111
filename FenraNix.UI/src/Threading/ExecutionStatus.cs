namespace FenraNix.UI.Threading;

/// <summary>
/// The state of an execution plan or step; None before the first run.
/// </summary>
public enum ExecutionStatus
{
    None,
    Pending,
    Executing,
    Success,
    Complete = Success,
    Fail,
    Error,
    Canceled,
    Cancelled = Canceled,
    Aborted,
}
