/*
 * Removes a given page from the modal stack by popping every modal page above it, without
 * animation, and then popping the page itself.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Utils
{
    public static class ModalHelper
    {
        public static async Task RemoveModalPage(this INavigation navigation, Page page)
        {
            await UnwindModalStackTo(navigation, page);

            await navigation.PopModalAsync(false);
        }
        /// <summary>
        /// Leaves the target page on top, and throws if the stack empties before the page is found.
        /// </summary>
        private static async Task UnwindModalStackTo(this INavigation navigation, Page page)
        {
            var found = false;
            while (navigation != null && navigation.ModalStack.Count > 0)
            {
                var topPage = navigation.ModalStack[navigation.ModalStack.Count - 1];
                var parentPage = navigation.ModalStack.Count > 1
                    ? navigation.ModalStack[navigation.ModalStack.Count - 2]
                    : null;

                if (topPage == page)
                {
                    found = true;
                    break;
                }

                await navigation.PopModalAsync(false);

                // The next pass uses the navigation of the page that was beneath; at the bottom
                // this is null, which ends the loop.
                navigation = parentPage?.Navigation;
            }

            if (!found)
                throw new Exception("Desired page not found in modal stack");
        }
    }
}
