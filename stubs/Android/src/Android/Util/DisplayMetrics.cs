// Stands in for Android.Util.DisplayMetrics (Mono.Android): the host's screen, 360x640 dp at density 2.
namespace Android.Util;

public class DisplayMetrics : Java.Lang.Object
{
    public float Density { get; set; } = 2f;
    public int WidthPixels { get; set; } = 720;
    public int HeightPixels { get; set; } = 1280;
}
