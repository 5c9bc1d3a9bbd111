using System;
using System.Threading.Tasks;
using TalteZa;

namespace Allaren
{
    /// <summary>
    /// The running app: its main window (the Forms application) and its start (<see cref="MainAsync"/>), after the
    /// platform is initialized (VendoAppPlatformCore.Initialize).
    /// </summary>
    public static class VendoApp
    {
        public static IVendoAppMainWindow MainWindow => Xamarin.Forms.Application.Current as IVendoAppMainWindow;

        /// <summary>Opens the app's first page: the profile list, or the start window of the logged-in profile.</summary>
        public static Task MainAsync()
        {
            if (VendoAppPlatformCore.Current == null)
                throw new InvalidOperationException("The platform is not initialized (VendoAppPlatformCore.Initialize).");

            VendoAppPlatformCore.Current.NavigateToStartupPage();
            return Task.CompletedTask;
        }
    }
}
