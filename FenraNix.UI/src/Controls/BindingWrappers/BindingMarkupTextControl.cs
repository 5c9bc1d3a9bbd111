/*
 * Shows Text by converting its markup into a complete HTML page and assigning it to the web view's
 * Source, and re-renders on each text change. The constructor switches the view to HTML sources
 * before any text is rendered. Color, Font and the alignments are only stored.
 */
using System;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A text control showing markup ("[b]bold[/b]", "[color=red]...[/color]", ...) as HTML in a web view.
    /// </summary>
    internal class BindingMarkupTextControl : ITextControl
    {
        private string _text;

        private IWebViewControl WebView { get; }

        public IControlVisualController VisualController => WebView.VisualController;

        public string Text
        {
            get => _text;
            set
            {
                // Unchanged text skips the parse and the page reload.
                if (_text == value)
                    return;

                _text = value;
                Render();
            }
        }
        public UIColor Color { get; set; }
        public UIFont Font { get; set; }
        public UIAlignment VerticalTextAlignment { get; set; }
        public UIAlignment HorizontalTextAlignment { get; set; }

        public BindingMarkupTextControl(IWebViewControl webView)
        {
            WebView = webView ?? throw new ArgumentNullException(nameof(webView));
            WebView.SourceType = UIWebSourceType.Html;
        }

        private void Render()
        {
            if (string.IsNullOrEmpty(_text))
            {
                // Null or empty text gives an empty page source without parsing.
                WebView.Source = string.Empty;
                return;
            }

            // The markup is resolved against the web view's platform, which also supplies any
            // custom stylesheet URLs.
            var document = new MarkupDocument(WebView.VisualController.Platform, MarkupParser.Parse(_text));
            var body = MarkupConverter.ToHtml(document);
            // Each custom style URL becomes one stylesheet link in the page head.
            var head = string.Concat(document.CustomStyleUrls.Select(x => "<link rel=\"stylesheet\" href=\"" + x + "\">"));
            WebView.Source = "<html><head><meta charset=\"utf-8\">" + head + "</head><body>" + body + "</body></html>";
        }
    }
}
