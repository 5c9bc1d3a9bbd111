// Stands in for Android.Runtime.AndroidEnvironment (Mono.Android): raises UnhandledExceptionRaiser for an exception
// the host's UI thread did not handle (Android.Hosting.Host.RaiseUnhandledException).
using System;

namespace Android.Runtime;

public static class AndroidEnvironment
{
    public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

    internal static bool Raise(Exception exception)
    {
        var args = new RaiseThrowableEventArgs(exception);
        UnhandledExceptionRaiser?.Invoke(null, args);
        return args.Handled;
    }
}
