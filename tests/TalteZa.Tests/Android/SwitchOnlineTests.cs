using System.Linq;
using Android.Hosting;
using ELMEVEX.UI.XamForms.App;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The menu header's first image switches a profile online, offline and online again (SwitchAppContextCommand): the
    // window list after the second switch online is the one after the first, the server's view ("Sprawdź towar") among it.
    [Collection(nameof(XamFormsTestHost))]
    public class SwitchOnlineTests : IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public SwitchOnlineTests(ApiServerFixture api)
        {
            m_api = api;
        }

        [Fact]
        public void SwitchedOfflineAndOnlineAgain_TheMenuListsTheWindowsItListedOnline()
        {
            using (new AppProcess())
            {
                var profile = new global::Allaren.Logic.Profile // as the new-profile form saves it: offline, synchronized at its start
                {
                    DisplayName = "Przełączanie", Url = m_api.Url, Port = m_api.Port, ApiUserName = ApiServerFixture.ApiLogin,
                    ApiUserPassword = ApiServerFixture.ApiPassword, AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = ApiServerFixture.UserPassword,
                };
                Host.MainThread.Invoke(() => global::Allaren.Data.CentralUnitOfWork.ProfileRepository.Upsert(profile));
                AppProcess.Start(profile.Id.ToString());
                AppProcess.Until(() => TalteZa.VendoAppPlatform.Current?.ActiveViewModel);
                Switch(true);
                var online = Windows();

                Switch(false);
                Switch(true);

                Assert.Contains("Sprawdź towar", online);
                Assert.Equal(online, Windows());
            }
        }

        // A tap on the switch, as the menu page hands it to the command, and the start page the switch opens.
        private static void Switch(bool online)
        {
            var page = Host.MainThread.Invoke(() => TalteZa.VendoAppPlatform.Current.ActiveViewModel);
            Host.MainThread.Invoke(() =>
            {
                var image = XamFormsTestHost.Descendants((View)List().Header).OfType<View>().First(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && x is not BoxView);
                image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image);
            });
            AppProcess.Until(() => TalteZa.AppContext.IsOnline == online && TalteZa.VendoAppPlatform.Current.ActiveViewModel is { } now && now != page ? now : null);
        }

        private static string[] Windows() => Host.MainThread.Invoke(() =>
            List().ItemsSource.Cast<object>()
                .Select(x => (string)x.GetType().GetProperty("Caption").GetValue(x)).ToArray());

        // The menu page's list: the windows, under the header with the profile's commands.
#pragma warning disable CS0618
        private static ListView List() => (ListView)((MenuPage)((MasterDetailPage)Application.Current.MainPage).Master).Content;
#pragma warning restore CS0618
    }
}
