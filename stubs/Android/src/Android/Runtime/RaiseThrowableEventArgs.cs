// Stands in for Android.Runtime.RaiseThrowableEventArgs (Mono.Android).
using System;

namespace Android.Runtime;

public class RaiseThrowableEventArgs : EventArgs
{
    public RaiseThrowableEventArgs(Exception exception)
    {
        Exception = exception;
    }

    public Exception Exception { get; }
    public bool Handled { get; set; }
}
