using System;

namespace Allaren.Framework
{
    /// <summary>
    /// An exception that no code caught, with the context it came from and the platform's own event data.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public string ContextName { get; set; }

        public Exception Exception { get; set; }

        public object OriginalEventArgs { get; set; }
    }
}
