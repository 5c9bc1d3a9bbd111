/*
 * Renders WebViewControl on Android and builds a message channel between page script and the
 * element. When the element is attached, JavaScript and zoom are turned on and a proxy object
 * named "WebViewMessageScript" is registered. Its call method forwards each message to the element
 * on the main thread. After every navigation and page finish the renderer injects the element's
 * script-object script, which uses "WebViewMessageScript.call" as its callback. On page finish
 * OnContentLoaded is then raised.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Java.Interop;
using FenraNix.UI.XamForms.Controls.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class WebViewControlRenderer : WebViewRenderer
    {
        public new WebViewControl Element => (WebViewControl)base.Element;

        public WebViewControlRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The Navigated handler is moved from the old element to the new one before the base
        /// setup, so only the current element triggers injection.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            if (e.OldElement != null)
                e.OldElement.Navigated -= NewElement_Navigated;
            if (e.NewElement != null)
                e.NewElement.Navigated += NewElement_Navigated;

            base.OnElementChanged(e);

            if (Control == null || Element == null)
                return;

            Control.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());

            if (Control.Settings != null)
            {
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.SetSupportZoom(true);
                Control.Settings.BuiltInZoomControls = true;
            }

            // This name must match the callback prefix used in UpdateScriptObject.
            Control.AddJavascriptInterface(new ScriptObjectProxy(this), "WebViewMessageScript");
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // The script is only re-injected while the view is attached to a window.
            if (e.PropertyName == "ScriptObject" && IsAttachedToWindow)
                UpdateScriptObject();
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Stops parent views such as scroll containers from taking over the gesture, so the
            // page can scroll and zoom itself.
            Parent?.RequestDisallowInterceptTouchEvent(true);
            return base.DispatchTouchEvent(e);
        }

        private void NewElement_Navigated(object sender, WebNavigatedEventArgs e)
        {
            UpdateScriptObject();
        }
        private void UpdateScriptObject()
        {
            var script = WebViewControl.CreateScriptObjectScript("WebViewMessageScript.call");
            // EvaluateJavascript exists from KitKat on; older versions get the script through
            // LoadUrl.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
                Control.EvaluateJavascript(script, null);
            else
                Control.LoadUrl(script);
        }

        protected override WebViewClient GetWebViewClient() => new ScriptWebViewClient(this);

        public class ScriptObjectProxy : Java.Lang.Object
        {
            /// <summary>
            /// A weak reference, so the Java-side object held by the WebView does not keep the
            /// renderer alive.
            /// </summary>
            private readonly WeakReference<WebViewControlRenderer> _renderer;

            public ScriptObjectProxy(WebViewControlRenderer renderer)
            {
                _renderer = new WeakReference<WebViewControlRenderer>(renderer);
            }

            [global::Android.Webkit.JavascriptInterface]
            [Export("call")]
            public void Call(string message)
            {
                if (_renderer != null && _renderer.TryGetTarget(out var renderer) && renderer.Element is var webView && webView != null)
                {
                    // Android calls JavascriptInterface methods on a WebView background thread, so
                    // the element is invoked on the main thread.
                    Device.BeginInvokeOnMainThread(() => webView.InvokeWithCallback(message));
                }
            }
        }
        public class ScriptWebViewClient : FormsWebViewClient
        {
            private readonly WebViewControlRenderer _renderer;

            public ScriptWebViewClient(WebViewControlRenderer renderer) : base(renderer)
            {
                _renderer = renderer;
            }

            public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                if (_renderer.Control == null || _renderer.Element == null)
                    return;
                // The script object is injected before OnContentLoaded, so handlers of that event
                // can already receive messages.
                _renderer.UpdateScriptObject();
                _renderer.Element.OnContentLoaded();
            }
        }
    }
}
