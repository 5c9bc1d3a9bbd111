// Stands in for Android.Content.Res.Resources (Mono.Android): only the display metrics.
using Android.Util;

namespace Android.Content.Res;

public class Resources : Java.Lang.Object
{
    public static Resources System { get; } = new Resources();

    public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
}
