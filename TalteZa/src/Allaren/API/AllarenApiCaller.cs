/*
 * Pairs an action with a timeout scope: the constructor already sets the flowing timeout, so it
 * holds from construction until Dispose, not only while Execute runs.
 */
using System;

namespace Allaren.API
{
    /// <summary>
    /// Wywołanie API z własnym czasem oczekiwania (ms).
    /// </summary>
    public sealed class AllarenApiCaller : IDisposable
    {
        private readonly Action m_call;
        private readonly AllarenApiTimeoutContext m_timeout;

        public AllarenApiCaller(Action call, int timeout)
        {
            m_call = call;
            m_timeout = new AllarenApiTimeoutContext(timeout);
        }

        public void Execute()
        {
            m_call();
        }

        public void Dispose()
        {
            m_timeout.Dispose();
        }
    }
}
