// Stands in for Xamarin.Forms.Platform.Android.WebViewRenderer (Xamarin.Forms.Platform.Android.dll): renders a WebView
// as a native web view with the renderer's client; the element's source loads into it and its scripts run in it.
using System.ComponentModel;
using Android.Content;
using AWebView = global::Android.Webkit.WebView;
using WebViewClient = global::Android.Webkit.WebViewClient;

namespace Xamarin.Forms.Platform.Android;

public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
{
    public WebViewRenderer(Context context) : base(context)
    {
    }

    protected override AWebView CreateNativeControl() => new AWebView(Context);

    protected virtual WebViewClient GetWebViewClient() => new FormsWebViewClient(this);

    /// <summary>
    /// Only EvalRequested is handled here; the Forms renderer also answers
    /// EvaluateJavaScriptRequested and the back, forward and reload requests, and sets a chrome
    /// client.
    /// </summary>
    protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
    {
        if (e.NewElement != null && Control == null)
        {
            var webView = CreateNativeControl();
            webView.SetWebViewClient(GetWebViewClient());
            SetNativeControl(webView);
        }
        if (e.OldElement != null)
            e.OldElement.EvalRequested -= OnEvalRequested;
        if (e.NewElement != null)
            e.NewElement.EvalRequested += OnEvalRequested;
        base.OnElementChanged(e);
        e.NewElement?.Source?.Load(this);
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);
        if (e.PropertyName == WebView.SourceProperty.PropertyName)
            Element?.Source?.Load(this);
    }

    public void LoadHtml(string html, string baseUrl) => Control?.LoadDataWithBaseURL(baseUrl, html, "text/html", "UTF-8", null);

    public void LoadUrl(string url) => Control?.LoadUrl(url);

    private void OnEvalRequested(object sender, Internals.EvalRequested e) => Control?.EvaluateJavascript(e.Script, null);
}
