// Stands in for Xamarin.Forms.Forms (Xamarin.Forms.Platform.Android.dll, which needs Mono.Android): Init installs this
// host's platform services, device info and system resources, so that Xamarin.Forms applications, pages, bindings,
// timers and animations run without a device.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms;

public static class Forms
{
    private static bool s_flagsSet;

    public static Context Context { get; private set; }

    public static bool IsInitialized { get; private set; }

    public static void SetFlags(params string[] flags)
    {
        if (s_flagsSet)
            return;
        if (IsInitialized)
            throw new System.InvalidOperationException("SetFlags must be called before Init");
        Device.SetFlags(flags);
        s_flagsSet = true;
    }

    public static void Init(Context activity, Bundle bundle)
    {
        Context = activity;
        if (IsInitialized)
            return;

        Device.PlatformServices = new AndroidPlatformServices();
        Device.Info = new AndroidDeviceInfo();
        Device.SetIdiom(TargetIdiom.Phone);
        Device.SetFlowDirection(FlowDirection.LeftToRight);
        DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
        IsInitialized = true;
    }
}
