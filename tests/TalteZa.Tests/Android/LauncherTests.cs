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
using Rg.Plugins.Popup.Services;
using TalteZa.Android.Activities;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Tests.XamForms;
using TalteZa.XamForms;
using Xamarin.Forms;
using ELMEVEX.Utils;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The app's start as Android runs it: the manifest's launcher (SplashActivity) is launched on the UI thread, starts
    // MainActivity, and the app shows its first page, the profile list (a new central database, in the app's files folder
    // under the home folder - HOME is a temporary folder here - holds the example profile). Then, touching the screen
    // as the host does: the list's Add button opens the new-profile form, its link switches it to manual data, it is filled
    // and saved from the page's menu; tapping the example profile's row enters it: the home screen (events). The app
    // sets up its own Forms platform (which may be set up once), so the test host's platform steps aside and comes back
    // after; Forms, set up already by other tests, is told its flags are set (SetFlags must come before Init).
    [Collection(nameof(XamFormsTestHost))]
    public class LauncherTests
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));

        [Fact]
        public void Launcher_ShowsTheProfileList_WhereAProfileIsAddedAndTheExampleEntered()
        {
            var testHost = XamFormsTestHost.Current;
            var dir = Path.Combine(Path.GetTempPath(), "talteza-launch-" + Guid.NewGuid().ToString("N"));
            var home = Environment.GetEnvironmentVariable("HOME");
            var mainThread = Host.MainThread;
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("HOME", dir);
            s_instance.SetValue(null, null);
            TalteZa.Tests.App.AppLogout.ClearCaches(); // a started app holds no profile's settings yet
            typeof(Xamarin.Forms.Forms).GetField("s_flagsSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                Host.MainThread = UiThread.Start();
                Host.MainThread.Invoke(() => Host.Launch(new Intent(global::Android.App.Application.Context, typeof(SplashActivity))));

                var list = WaitFor<ProfilesVM>();
                Assert.IsType<MainActivity>(Host.CurrentActivity);
                Assert.True(File.Exists(Path.Combine(dir, "Documents", "TalteZaCentral.db3")));
                var listPage = CurrentPage();

                // Add: the round button of the list's menu.
                Host.MainThread.Invoke(() => XamFormsTestHost.Descendants(listPage).OfType<ImageButton>().First().SendClicked());
                Page formPage = null;
                for (var i = 0; i < 400 && formPage?.Title != "Nowy Profil"; i++)
                {
                    Thread.Sleep(25);
                    formPage = Host.MainThread.Invoke(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is NavigationPage dialog ? dialog.CurrentPage : null);
                }
                Touch(Host.MainThread.Invoke(() => XamFormsTestHost.Descendants(formPage).OfType<Label>().First(x => x.GestureRecognizers.Count > 0)));
                // The manual form's fields, as the screen shows them after the code field: name, address, port, API login
                // and password, user and password.
                Host.MainThread.Invoke(() =>
                {
                    var fields = XamFormsTestHost.Descendants(formPage).OfType<Entry>().Where(x => x.Recursive<Element>(e => e.Parent).OfType<VisualElement>().All(e => e.IsVisible)).ToList();
                    var values = new[] { "Jan", "http://127.0.0.1", "5080", "api", "api-haslo", "jan", "tajne" };
                    for (var i = 0; i < values.Length; i++)
                    {
                        fields[i + 1].Text = values[i];
                        fields[i + 1].SendCompleted();
                    }
                });
                // The page's menu (its last button, "more") lists Save, Test Api and Login.
                Host.MainThread.Invoke(() => XamFormsTestHost.Descendants(formPage).OfType<ImageButton>().Last().SendClicked());
                Touch(Row(Host.MainThread.Invoke(() => PopupNavigation.Instance.PopupStack.Last()), "Save"));
                var profiles = Host.MainThread.Invoke(() => global::Allaren.Data.CentralUnitOfWork.ProfileRepository.List());
                Assert.Equal(new[] { "Jan", "Przykład" }, profiles.Select(x => x.DisplayName).OrderBy(x => x).ToArray());
                Assert.Equal(5080, profiles.Single(x => x.DisplayName == "Jan").Port);

                // Entering the example profile: a tap on its row.
                WaitFor<ProfilesVM>();
                TapProfile("Przykład");
                WaitFor<EventsPageVM>();
                Assert.True(global::Allaren.Logic.ProfileManager.Instance.Profile.IsExample);
            }
            finally
            {
                if (global::Allaren.Logic.ProfileManager.Instance.Profile != null)
                    Host.MainThread.Invoke(TalteZa.Tests.App.AppLogout.Run);
                Host.MainThread.Invoke(() => { }); // the work the logout posted
                Environment.SetEnvironmentVariable("HOME", home);
                TestFolders.Leave(dir);
                Host.MainThread = mainThread;
                testHost.Run(() =>
                {
                    typeof(UIPlatform).GetMethod("OnInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(testHost, null);
                    s_instance.SetValue(null, testHost);
                    return Task.CompletedTask;
                });
            }
        }

        // Logout (the app menu's command) shows the profile list as the app's main page, as at the start: a tap on a profile
        // there enters it again, its home screen in the list's place.
        [Fact]
        public void AfterLogout_ATapOnAProfile_OpensItsHomeScreen()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1"); // the example profile, signed in
                WaitFor<EventsPageVM>();
                Host.MainThread.Invoke(() => new TalteZa.Commands.LogoutCommand().Execute());
                WaitFor<ProfilesVM>();
                TapProfile("Przykład");
                WaitFor<EventsPageVM>();
            }
        }

        /// <summary>A tap on the profile's row of the list shown, handed to the list as its renderer hands touches.</summary>
        private static void TapProfile(string name) => Host.MainThread.Invoke(() =>
        {
            var rows = XamFormsTestHost.Descendants(CurrentPage()).OfType<ListView>().Single();
            var row = ((ITemplatedItemsView<Cell>)rows).TemplatedItems.OfType<ViewCell>().First(x => XamFormsTestHost.Descendants(x.View).OfType<Entry>().Any(e => e.Text == name));
            rows.GetType().GetInterfaces().Single(i => i.Name == "IControlWithTouchGestures").GetMethod("OnTap").Invoke(rows, new object[] { row.View });
        });

        private static T WaitFor<T>() where T : class
        {
            T model = null;
            for (var i = 0; i < 400 && model == null; i++)
            {
                Thread.Sleep(25);
                Host.MainThread.Invoke(() =>
                {
                    Host.RunPendingStarts();
                    model = (Xamarin.Forms.Application.Current as VendoXamApp)?.ActiveViewModel as T;
                });
            }
            return Assert.IsType<T>(model);
        }

        private static Page CurrentPage() => Host.MainThread.Invoke(() =>
        {
            var root = Xamarin.Forms.Application.Current.MainPage;
#pragma warning disable CS0618
            if (root is MasterDetailPage md)
                root = md.Detail;
#pragma warning restore CS0618
            return root is NavigationPage nav ? nav.CurrentPage : root;
        });

        private static View Row(Page menu, string caption) => Host.MainThread.Invoke(() =>
        {
            var rows = ((ITemplatedItemsView<Cell>)XamFormsTestHost.Descendants(menu).OfType<ListView>().Single()).TemplatedItems;
            return Enumerable.Range(0, rows.Count).SelectMany(g => rows.GetGroup(g)).OfType<ViewCell>().Select(x => x.View)
                .First(x => XamFormsTestHost.Descendants(x).OfType<Label>().Any(l => l.Text == caption));
        });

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
