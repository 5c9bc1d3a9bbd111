// Stands in for Android.Webkit.WebView (Mono.Android): there is no browser engine here. A page "loads" at once (its
// client hears OnPageFinished); scripts run by EvaluateJavascript are kept in order, and the JavaScript interfaces the
// app added are kept by name, so a host can call into them.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Webkit;

public class WebView : ViewGroup
{
    private readonly Dictionary<string, Java.Lang.Object> _interfaces = new();
    private readonly List<string> _scripts = new();
    private WebViewClient _client;

    public WebView(Context context) : base(context)
    {
    }

    public WebSettings Settings { get; } = new WebSettings();
    public string Url { get; private set; }
    public string Html { get; private set; }
    public IReadOnlyDictionary<string, Java.Lang.Object> JavascriptInterfaces => _interfaces;
    public IReadOnlyList<string> EvaluatedScripts => _scripts;

    public void SetWebViewClient(WebViewClient client) => _client = client;

    public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => _interfaces[interfaceName] = obj;

    public void EvaluateJavascript(string script, IValueCallback resultCallback) => _scripts.Add(script);

    public void LoadUrl(string url)
    {
        if (url != null && url.StartsWith("javascript:"))
        {
            _scripts.Add(url.Substring("javascript:".Length));
            return;
        }
        Url = url;
        _client?.OnPageFinished(this, url);
    }

    public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
    {
        Html = data;
        Url = baseUrl;
        _client?.OnPageFinished(this, baseUrl);
    }
}
