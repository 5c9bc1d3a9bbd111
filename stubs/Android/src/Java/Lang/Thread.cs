// Stands in for Java.Lang.Thread (Mono.Android): only the process-wide uncaught-exception handler that 013 installs;
// Android.Hosting.Host.RaiseUnhandledException calls it when nothing else handled an exception.
namespace Java.Lang;

public class Thread : Object
{
    public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

    public interface IUncaughtExceptionHandler
    {
        void UncaughtException(Thread t, Throwable e);
    }
}
