using System;
using System.Threading;

namespace FenraNix.Utils
{
    /// <summary>
    /// Runs an action once when disposed (for using blocks that end an edit or an update).
    /// </summary>
    public sealed class DelegateDispose : IDisposable
    {
        public static IDisposable Empty { get; } = new DelegateDispose(null);

        private Action _action;

        public DelegateDispose(Action action)
        {
            _action = action;
        }

        public void Dispose() => Interlocked.Exchange(ref _action, null)?.Invoke();
    }
}
