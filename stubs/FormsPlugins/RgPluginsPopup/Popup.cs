// Stand-in for Rg.Plugins.Popup (not served by any package registry): the platform entry points that the
// Android activity calls (009 AppMainActivity). The activity and bundle are taken as object, so that this
// library needs no Android assembly.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(object context, object bundle)
        {
            IsInitialized = true;
        }

        /// <summary>
        /// The activity's back button: closes the top popup unless that popup handles the button itself,
        /// and returns true; with no popup shown, runs the handler (the activity's own back) and returns false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }

            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}
