using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Hosting;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using TalteZa.Android.Activities;
using TalteZa.Tests.XamForms;
using ELMEVEX.Utils;
using Xunit;

namespace TalteZa.Tests.Android
{
    // A link that another app, a notification or a phone-call listener hands in: the launcher's intent carries the
    // extras StartupLink and StartupProfile (as the platform's LaunchApplication puts them); the app signs the profile in
    // and, on its start page, runs the link through DefaultLinkResolver and the link controllers: the client's card opens.
    // The app's own Forms platform takes over as in LauncherTests.
    [Collection(nameof(XamFormsTestHost))]
    public class DeepLinkTests
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));

        [Fact]
        public void StartupLink_OfTheExampleProfile_OpensTheClientsCard()
        {
            var testHost = XamFormsTestHost.Current;
            var dir = Path.Combine(Path.GetTempPath(), "talteza-link-" + Guid.NewGuid().ToString("N"));
            var home = Environment.GetEnvironmentVariable("HOME");
            var mainThread = Host.MainThread;
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("HOME", dir);
            s_instance.SetValue(null, null);
            TalteZa.Tests.App.AppLogout.ClearCaches();
            typeof(Xamarin.Forms.Forms).GetField("s_flagsSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                Host.MainThread = UiThread.Start();
                var intent = new Intent(global::Android.App.Application.Context, typeof(SplashActivity));
                intent.PutExtra("StartupLink", "talteza://crm/clients/show?id=1");
                intent.PutExtra("StartupProfile", "1"); // the example profile of a new central database
                Host.MainThread.Invoke(() =>
                {
                    foreach (var activity in Host.Activities.Reverse().ToList()) // an app another test left running is closed first
                        activity.Finish();
                    // The app's process sets its databases up once, under the home folder of its first start (the launcher
                    // test's, when it ran first): here they are this test's folder's, as a new process would have them.
                    var documents = Path.Combine(dir, "Documents");
                    Directory.CreateDirectory(documents);
                    global::Allaren.Data.CentralDbManager.LinkProvider = new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(documents, "TalteZaCentral.db3")};Pooling=False");
                    TalteZa.Data.DbManager.LinkProviderFactory = id => new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(documents, $"TalteZa{id}.sqlite")};Pooling=False");
                    global::Allaren.Data.CentralDbManager.InitializeDatabase();
                    Host.Launch(intent);
                });

                object card = null;
                for (var i = 0; i < 400 && card?.GetType().Name != "ClientVM"; i++)
                {
                    Thread.Sleep(25);
                    card = Host.MainThread.Invoke(() =>
                    {
                        Host.RunPendingStarts();
                        var window = UIAppContext.Current?.WindowManager.Windows.LastOrDefault(x => !x.IsClosed);
                        var model = window?.ViewContext?.Model ?? window?.Model;
                        return model is UIModelContext context ? context.Model : model;
                    });
                }

                Assert.Equal("ClientVM", card?.GetType().Name);
                Assert.True(global::Allaren.Logic.ProfileManager.Instance.Profile.IsExample);
            }
            finally
            {
                if (global::Allaren.Logic.ProfileManager.Instance.Profile != null)
                    Host.MainThread.Invoke(TalteZa.Tests.App.AppLogout.Run);
                Host.MainThread.Invoke(() => { }); // the work the logout posted
                TalteZa.AppContext.Initializer.SetStartupArguments(null, null); // as the next plain launch of the app does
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
    }
}
