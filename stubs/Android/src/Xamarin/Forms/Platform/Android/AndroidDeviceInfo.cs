// Stands in for Xamarin.Forms' Android device info (Xamarin.Forms.Platform.Android.dll): the host's screen
// (Android.Content.Res.Resources.System.DisplayMetrics), upright.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android;

/// <summary>
/// Fixed to portrait here; the platform's device info follows the device's orientation changes.
/// </summary>
internal sealed class AndroidDeviceInfo : DeviceInfo
{
    private static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;

    public AndroidDeviceInfo()
    {
        CurrentOrientation = DeviceOrientation.Portrait;
    }

    public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);

    public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);

    public override double ScalingFactor => Metrics.Density;
}
