namespace ELMEVEX.UI
{
    using System.Threading;

    /// <summary>
    /// A context object (the app's main window) that can name the synchronization context the UI runs on; null: the
    /// current app context's one.
    /// </summary>
    public interface IUIManagerContext
    {
        SynchronizationContext SynchronizationContext { get; }
    }
}
