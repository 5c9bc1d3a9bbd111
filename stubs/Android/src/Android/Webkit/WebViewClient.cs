// Stands in for Android.Webkit.WebViewClient (Mono.Android) and IValueCallback.
namespace Android.Webkit;

public class WebViewClient : Java.Lang.Object
{
    public virtual void OnPageFinished(WebView view, string url)
    {
    }
}

public interface IValueCallback
{
    void OnReceiveValue(Java.Lang.Object value);
}
