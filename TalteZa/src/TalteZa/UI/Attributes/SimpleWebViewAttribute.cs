/*
 * Supplies a web-view editor whose clicked links are routed to the app's link handler.
 * CreateControl builds a SimpleWebView and hooks its Navigating event, so that navigation from the
 * rendered HTML is cancelled and passed to ApplicationLinkManager.Execute. SimpleWebView keeps the
 * HTML string and writes it into an HtmlWebViewSource.
 */
using System;
using ELMEVEX.UI.Attributes;
using TalteZa.Logic;
using Allaren.Links;
using Xamarin.Forms;

namespace TalteZa.UI.Attributes
{
    /// <summary>
    /// Uwaga, dla WebView w systemie Windows należy dodać:
    /// xmlns:local="using:TalteZa.UI.Attributes" w głównym ResourceDictionary, 
    /// <DataTemplate x:Key="SimpleWebView" x:DataType="TalteZa.UI.Attributes:SimpleWebView">
    ///     <local:RClickWebView Source="{Binding Source}" JavascriptEvaluatorProperty="{Binding JavascriptEvaluatorProperty}"></local:RClickWebView>
    /// </DataTemplate>
    /// </summary>
    public class SimpleWebViewAttribute : UIEditorAttribute
    {
        public string JavascriptEvaluatorProperty { get; set; }

        /// <summary>
        /// nameof keeps the bound member name in step with the SourceHtml property if that property
        /// is renamed.
        /// </summary>
        public SimpleWebViewAttribute() : base(typeof(WebView), nameof(SimpleWebView.SourceHtml))
        {
        }

        public override object CreateControl()
        {
            var view = new SimpleWebView();
            view.Navigating += View_Navigating;
            return view;
        }

        private void View_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url == "blank")
                return;

            if (AppContext.IsIos == true && e.Url.StartsWith("file:///", StringComparison.OrdinalIgnoreCase) && e.Url.EndsWith("/TalteZa.XamIos.app/", StringComparison.OrdinalIgnoreCase))
                return;

            e.Cancel = true;

            ApplicationLinkManager.Execute(e.Url);
        }
    }

    public class SimpleWebView : WebView
    {
        private string _sourceHtml;

        /// <summary>
        /// Uwaga: na windows nie działa w przeciwieństwie do ustawienia tutaj.
        /// </summary>
        public string SourceHtml
        {
            get { return _sourceHtml; }
            set
            {
                // Source is read before the equality check, but it is only used once the value has
                // actually changed.
                var htmlSource = Source as HtmlWebViewSource;

                // Assigning the same string again returns early, so Source is not reassigned or
                // rewritten.
                if (_sourceHtml == value)
                    return;

                _sourceHtml = value;

                // When Source is null or is not an HTML source, it is replaced. Otherwise the
                // existing HtmlWebViewSource has its Html updated in place.
                if (htmlSource == null)
                {
                    Source = new HtmlWebViewSource { Html = _sourceHtml,  };
                }
                else
                {
                    htmlSource.Html = _sourceHtml;
                }
            }
        }
    }
}
