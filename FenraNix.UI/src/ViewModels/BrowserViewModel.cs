/*
 * An 800 by 600 dialog that shows the web page at Url; ToString returns that same address.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.ViewModels
{
    [UIWindow(UIWindowType.Dialog)]
    [UIWindowLayout(Width = 800, Height = 600)]
    [UIExperimentalFlag("NoMargins")]
    class BrowserViewModel
    {
        [UIWebSource(UIWebSourceType.Url)]
        public string Url { get; }

        public BrowserViewModel(string url) => Url = url;
        public override string ToString() => Url;
    }
}
