/*
 * Android renderer for WebViewControl that turns on JavaScript, draws over a transparent
 * background and registers a Java object under the name WebViewMessageScript. Page script calls
 * its call method, and the message is passed to the Forms element on the main thread. The
 * element's script object is pushed into the page again after each navigation, each finished page
 * load and each ScriptObject change made while the view is attached.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Java.Interop;
using ELMEVEX.UI.XamForms.Controls.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class WebViewControlRenderer : WebViewRenderer, Xamarin.Forms.IWebViewDelegate,
        WebViewControl.IWebViewScriptsDelegate
    {
        public new WebViewControl Element => (WebViewControl)base.Element;

        public WebViewControlRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            // Moves the Navigated handler from the old element to the new one, so a reused
            // renderer neither leaks nor doubles the handler.
            if (e.OldElement != null) e.OldElement.Navigated -= NewElement_Navigated;
            if (e.NewElement != null) e.NewElement.Navigated += NewElement_Navigated;
            base.OnElementChanged(e);
            if (Control == null || Element == null) return;
            Control.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());
            Control.Settings.JavaScriptEnabled = true;
            // This name must match the "WebViewMessageScript.call" callback that
            // UpdateScriptObject hands to the page script.
            Control.AddJavascriptInterface(new ScriptObjectProxy(this), "WebViewMessageScript");
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // A change made while the view is detached is not pushed here; the next navigation or
            // finished page load pushes it instead.
            if (e.PropertyName == "ScriptObject" && this.IsAttachedToWindow) UpdateScriptObject();
        }

        void NewElement_Navigated(object sender, WebNavigatedEventArgs e)
        {
            UpdateScriptObject();
        }

        protected override WebViewClient GetWebViewClient()
        {
            return new ScriptWebViewClient(this);
        }

        public void InjectScripts()
        {
        }
        void UpdateScriptObject()
        {
            var script = Element.GetScriptObjectScript("ScriptObject", Element.ScriptObject, "WebViewMessageScript.call");

            // EvaluateJavascript exists from KitKat; older systems are given the same string
            // through LoadUrl.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat) Control.EvaluateJavascript(script, null);
            else Control.LoadUrl(script);
        }

        public class ScriptObjectProxy : Java.Lang.Object
        {
            /// <summary>
            /// Held weakly so that the Java object kept by the WebView does not keep the renderer
            /// alive.
            /// </summary>
            private readonly WeakReference<WebViewControlRenderer> Renderer;

            public ScriptObjectProxy(WebViewControlRenderer renderer)
            {
                this.Renderer = new WeakReference<WebViewControlRenderer>(renderer);
            }

            [global::Android.Webkit.JavascriptInterface]
            [Export("call")]
            public void Call(string message)
            {
                // Bridge calls arrive on a WebView background thread, so the message is posted to
                // the main thread. It is dropped if the renderer has been collected or has no
                // WebViewControl element.
                if (Renderer != null && Renderer.TryGetTarget(out var renderer) && renderer.Element is WebViewControl webView)
                    Device.BeginInvokeOnMainThread(() => webView.MessageReceived(message));
            }
        }

        public class ScriptWebViewClient : FormsWebViewClient
        {
            private readonly WebViewControlRenderer _renderer;

            public ScriptWebViewClient(WebViewControlRenderer renderer) : base(renderer)
            {
                this._renderer = renderer;
            }
            public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // A page can finish loading after the renderer has lost its native view or
                // element, and then nothing is pushed.
                if (_renderer.Control == null || _renderer.Element == null)
                    return;
                _renderer.UpdateScriptObject();
            }
        }
    }
}
