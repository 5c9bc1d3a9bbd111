using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Hosting;
using Allaren.Modules.Profiles;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using TalteZa.Android.Activities;
using TalteZa.Tests.XamForms;
using TalteZa.XamForms;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Vendo.Core.Helpers;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The app's start as Android runs it: the manifest's launcher (SplashActivity) is launched on the UI thread, starts
    // MainActivity, and the app shows its first page: with no profile stored, the new-profile form; a user switches it to
    // manual data (its link), fills it and saves it from the page's menu, and the profile is in the central database in
    // the app's files folder under the home folder (HOME is a temporary folder here). The app sets up its
    // own Forms platform (which may be set up once), so the test host's platform steps aside and comes back after; Forms,
    // set up already by other tests, is told its flags are set (SetFlags must come before Init, as in a new process).
    [Collection(nameof(XamFormsTestHost))]
    public class LauncherTests
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));

        [Fact]
        public void Launcher_StartsMainActivity_WhoseNewProfileFormAddsAProfile()
        {
            var testHost = XamFormsTestHost.Current;
            var dir = Path.Combine(Path.GetTempPath(), "talteza-launch-" + Guid.NewGuid().ToString("N"));
            var home = Environment.GetEnvironmentVariable("HOME");
            var mainThread = Host.MainThread;
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("HOME", dir);
            s_instance.SetValue(null, null);
            typeof(Xamarin.Forms.Forms).GetField("s_flagsSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                Host.MainThread = UiThread.Start();
                Host.MainThread.Invoke(() => Host.Launch(new Intent(global::Android.App.Application.Context, typeof(SplashActivity))));

                object page = null;
                for (var i = 0; i < 400 && page == null; i++)
                {
                    Thread.Sleep(25);
                    Host.MainThread.Invoke(() =>
                    {
                        Host.RunPendingStarts();
                        page = (Xamarin.Forms.Application.Current as VendoXamApp)?.ActiveViewModel as ProfileVM;
                    });
                }

                Assert.IsType<MainActivity>(Host.CurrentActivity);
                var form = Assert.IsType<ProfileVM>(page);
                Assert.Equal("Nowy Profil", form.ToString());

                var formPage = Host.MainThread.Invoke(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);
                Touch(Host.MainThread.Invoke(() => XamFormsTestHost.Descendants(formPage).OfType<Label>().First(x => x.GestureRecognizers.Count > 0)));
                Assert.False(form.IsTokenContext);
                Host.MainThread.Invoke(() =>
                {
                    form.DisplayName = "Jan";
                    form.Url = "http://127.0.0.1";
                    form.Port = 5080;
                    form.ApiUserName = "api";
                    form.ApiUserPassword = "api-haslo";
                    form.VendoUserName = "jan";
                    form.VendoUserPassword = "tajne";
                });
                // The page's menu (its last button, "more") lists Save, Test Api and Login.
                Host.MainThread.Invoke(() => XamFormsTestHost.Descendants(formPage).OfType<ImageButton>().Last().SendClicked());
                var menu = Host.MainThread.Invoke(() => PopupNavigation.Instance.PopupStack.Last());
                Touch(Host.MainThread.Invoke(() =>
                {
                    var rows = ((ITemplatedItemsView<Cell>)XamFormsTestHost.Descendants(menu).OfType<ListView>().Single()).TemplatedItems;
                    return Enumerable.Range(0, rows.Count).SelectMany(g => rows.GetGroup(g)).OfType<ViewCell>().Select(x => x.View)
                        .First(x => XamFormsTestHost.Descendants(x).OfType<Label>().Any(l => l.Text == "Save"));
                }));

                Assert.True(File.Exists(Path.Combine(dir, "Documents", "TalteZaCentral.db3")));
                Assert.Equal("Jan", Host.MainThread.Invoke(() => global::Allaren.Data.CentralUnitOfWork.ProfileRepository.List().Single().DisplayName));

                // A permission the app asks for is answered by the user (the host): denied, then granted.
                Host.AnswerPermission = _ => false;
                Assert.Equal(PermissionsResultStatus.Denied, RequestCamera());
                Host.AnswerPermission = _ => true;
                Assert.Equal(PermissionsResultStatus.Granted, RequestCamera());
            }
            finally
            {
                Host.AnswerPermission = _ => true;
                Environment.SetEnvironmentVariable("HOME", home);
                Directory.Delete(dir, true);
                Host.MainThread = mainThread;
                testHost.Run(() =>
                {
                    typeof(UIPlatform).GetMethod("OnInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(testHost, null);
                    s_instance.SetValue(null, testHost);
                    return Task.CompletedTask;
                });
            }
        }

        private static PermissionsResultStatus RequestCamera()
        {
            var request = Host.MainThread.Invoke(() => PermissionsHelper.Current.RequestPermissions(SystemPermissions.Camera));
            Assert.True(request.Wait(5000));
            return request.Result.Status;
        }

        private static void Touch(View view)
        {
            Host.MainThread.Invoke(() =>
            {
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(view);
            });
            Thread.Sleep(300);
            Host.MainThread.Invoke(() => { });
        }
    }
}
