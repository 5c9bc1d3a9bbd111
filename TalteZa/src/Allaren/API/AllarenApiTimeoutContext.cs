/*
 * Scopes the API timeout: construction saves the current flow value and sets a new one, Dispose
 * restores it, so nested scopes must unwind in reverse order.
 */
using System;
using System.Threading;

namespace Allaren.API
{
    /// <summary>
    /// Czas oczekiwania na odpowiedź API (ms) dla wywołań w zakresie using.
    /// </summary>
    public sealed class AllarenApiTimeoutContext : IDisposable
    {
        public const int DefaultTimeout = 100000;
        private static readonly AsyncLocal<int?> s_timeout = new AsyncLocal<int?>();
        private readonly int? m_previous;

        public AllarenApiTimeoutContext(int timeout)
        {
            m_previous = s_timeout.Value;
            s_timeout.Value = timeout;
        }

        /// <summary>
        /// With no scope active this is 100000 ms.
        /// </summary>
        public static int CurrentTimeout => s_timeout.Value ?? DefaultTimeout;

        public void Dispose()
        {
            s_timeout.Value = m_previous;
        }
    }
}
