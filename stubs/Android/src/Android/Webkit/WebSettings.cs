// Stands in for Android.Webkit.WebSettings (Mono.Android).
namespace Android.Webkit;

public class WebSettings : Java.Lang.Object
{
    /// <summary>
    /// Only stored here: unlike Android, no engine reads this or the other settings.
    /// </summary>
    public bool JavaScriptEnabled { get; set; }
    public bool BuiltInZoomControls { get; set; }
    public bool SupportZoom { get; private set; } = true;

    public void SetSupportZoom(bool support) => SupportZoom = support;
}
