// Stand-in for Rg.Plugins.Popup (not served by any package registry): the popup navigation entry point.
using Rg.Plugins.Popup.Contracts;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static IPopupNavigation _instance;

        public static IPopupNavigation Instance
        {
            get => _instance ?? (_instance = new PopupNavigationImpl());
            set => _instance = value;
        }
    }
}
