// Stands in for Xamarin.Essentials.Platform's Android members (Xamarin.Essentials' MonoAndroid build; its netstandard
// build, the one served for net10.0, has no Platform class): Init keeps the current activity; the answer to a
// permission request is kept for whoever reads it (no Essentials permission request waits on it here).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials;

public static class Platform
{
    public static Activity CurrentActivity { get; private set; }

    public static int LastRequestCode { get; private set; }

    public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

    public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        => LastRequestCode = requestCode;
}
