using System.Linq;
using Allaren.Modules.Help.UI.ViewModels;
using Allaren.Modules.Help.UI.Windows;
using Android.Hosting;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The app's "Statystyki" command on an online profile: its Odśwież measures the connection, the API's among it (the
    // server's host pinged, its echo timed).
    [Collection(nameof(XamFormsTestHost))]
    public class StatisticsTests : IClassFixture<ApiServerFixture>
    {
        /// <summary>
        /// The class fixture's server, shared by this class's tests.
        /// </summary>
        private readonly ApiServerFixture m_api;

        public StatisticsTests(ApiServerFixture api)
        {
            m_api = api;
        }

        [Fact]
        public void Statistics_Refreshed_ShowTheApisAddress()
        {
            using (new AppProcess())
            {
                AppProcess.StartOnline(m_api, "Statystyki", ApiServerFixture.UserLogin, ApiServerFixture.UserPassword);
                // Waits for the start to show a window before the command runs.
                AppProcess.Until(() => TalteZa.VendoAppPlatform.Current?.ActiveViewModel);

                Host.MainThread.Invoke(() => new ShowStatisticsCommand().Execute());
                AppProcess.WaitForWindow(nameof(StatisticsVM));
                // LastOrDefault takes the newest statistics model if several windows hold one.
                var statistics = AppProcess.Until(() => FenraNix.UI.UIAppContext.Current.WindowManager.Windows.Select(x => x.ViewContext?.Model ?? x.Model)
                    .Select(x => x is FenraNix.UI.UIModelContext context ? context.Model : x).OfType<StatisticsVM>().LastOrDefault());
                Host.MainThread.Invoke(statistics.Refresh);
                AppProcess.Until(() => statistics.ApiAddress);

                Assert.Equal($"{m_api.Url}:{m_api.Port}", statistics.ApiAddress);
            }
        }
    }
}
