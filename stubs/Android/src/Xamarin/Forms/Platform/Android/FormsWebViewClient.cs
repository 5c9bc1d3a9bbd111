// Stands in for Xamarin.Forms.Platform.Android.FormsWebViewClient (Xamarin.Forms.Platform.Android.dll): tells the
// renderer's WebView element that a page was loaded (Navigated).
using AWebView = global::Android.Webkit.WebView;
using WebViewClient = global::Android.Webkit.WebViewClient;

namespace Xamarin.Forms.Platform.Android;

public class FormsWebViewClient : WebViewClient
{
    private readonly WebViewRenderer _renderer;

    public FormsWebViewClient(WebViewRenderer renderer)
    {
        _renderer = renderer;
    }

    public override void OnPageFinished(AWebView view, string url)
    {
        base.OnPageFinished(view, url);
        var source = new UrlWebViewSource { Url = url };
        ((IWebViewController)_renderer.Element)?.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
    }
}
