// Stands in for Android.Webkit.WebView (Mono.Android): there is no browser engine here. A page "loads" at once (its
// client hears OnPageFinished); scripts and the app's JavaScript interfaces have no engine to run in.
using Android.Content;
using Android.Views;

namespace Android.Webkit;

public class WebView : ViewGroup
{
    private WebViewClient _client;

    public WebView(Context context) : base(context)
    {
    }

    public WebSettings Settings { get; } = new WebSettings();

    public void SetWebViewClient(WebViewClient client) => _client = client;

    public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
    {
    }

    public void EvaluateJavascript(string script, IValueCallback resultCallback)
    {
    }

    public void LoadUrl(string url)
    {
        if (url != null && url.StartsWith("javascript:"))
            return;
        _client?.OnPageFinished(this, url);
    }

    public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
    {
        _client?.OnPageFinished(this, baseUrl);
    }
}
