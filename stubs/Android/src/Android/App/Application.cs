// Stands in for Android.App.Application (Mono.Android): the app's context and its UI thread's SynchronizationContext
// (Android.Hosting.Host.MainThread).
using System.Threading;

namespace Android.App;

public class Application : Content.Context
{
    public static Content.Context Context { get; } = new Application();

    public static SynchronizationContext SynchronizationContext => Hosting.Host.MainThread;
}
