namespace FenraNix.UI.Threading;

/// <summary>
/// Whether a step waits for all or for any of the asynchronous steps it requires.
/// </summary>
public enum ExecutionStepWaitMode
{
    All,
    Any,
}
