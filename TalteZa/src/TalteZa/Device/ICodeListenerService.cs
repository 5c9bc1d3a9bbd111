/*
 * Contract for a listener that can be started and stopped and reports each entered code as a
 * string through CodeEntered.
 */
using System;

namespace TalteZa.Device
{
    public interface ICodeListenerService
    {
        void Start();

        void Stop();

        event EventHandler<string> CodeEntered;
    }
}
