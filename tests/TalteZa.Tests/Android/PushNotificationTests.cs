using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Android.Hosting;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using TalteZa.XamAndroid.Device.PushNotifications;
using TalteZa.Tests.XamForms;
using ELMEVEX.Utils;
using Xunit;

namespace TalteZa.Tests.Android
{
    // A push message whose data holds a link (StartupLink, StartupProfile): Firebase hands it to the app's messaging
    // service, the app's listener posts a notification through the Android notifications service; a tap on it starts the
    // app with the link, which signs the profile in and opens the client's card. Set up as DeepLinkTests.
    [Collection(nameof(XamFormsTestHost))]
    public class PushNotificationTests
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));

        [Fact]
        public void PushMessageWithLink_TapOnItsNotification_OpensTheClientsCard()
        {
            var testHost = XamFormsTestHost.Current;
            var dir = Path.Combine(Path.GetTempPath(), "talteza-push-" + Guid.NewGuid().ToString("N"));
            var home = Environment.GetEnvironmentVariable("HOME");
            var mainThread = Host.MainThread;
            var centralLink = global::Allaren.Data.CentralDbManager.LinkProvider;
            var profileLinks = TalteZa.Data.DbManager.LinkProviderFactory;
            // The app's process sets its platform up once (the first start's databases); a test that starts it first leaves
            // it as it found it.
            var appFlags = new[] { "PlatformInitialized", "AppForServiceInitialized" }.Select(x => typeof(TalteZa.Android.VendoXamAndroidApp).GetProperty(x, BindingFlags.Static | BindingFlags.NonPublic)).ToList();
            var appFlagValues = appFlags.Select(x => x.GetValue(null)).ToList();
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("HOME", dir);
            s_instance.SetValue(null, null);
            TalteZa.Tests.App.AppLogout.ClearCaches();
            typeof(Xamarin.Forms.Forms).GetField("s_flagsSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            try
            {
                Host.MainThread = UiThread.Start();
                Host.MainThread.Invoke(() =>
                {
                    foreach (var activity in Host.Activities.Reverse().ToList()) // an app another test left running is closed first
                        activity.Finish();
                    var documents = Path.Combine(dir, "Documents");
                    Directory.CreateDirectory(documents);
                    global::Allaren.Data.CentralDbManager.LinkProvider = new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(documents, "TalteZaCentral.db3")};Pooling=False");
                    TalteZa.Data.DbManager.LinkProviderFactory = id => new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(documents, $"TalteZa{id}.sqlite")};Pooling=False");
                    global::Allaren.Data.CentralDbManager.InitializeDatabase();
                });
                var data = new Dictionary<string, string>
                {
                    ["title"] = "Nowy klient", ["body"] = "ALFA",
                    ["StartupLink"] = "talteza://crm/clients/show?id=1", ["StartupProfile"] = "1", // the example profile of a new central database
                };
                Task.Run(() => new AndroidFirebaseMessagesReceiver().OnMessageReceived(new RemoteMessage(data))).Wait();

                var posted = NotificationManager.Posted.Last(x => x.Notification.Title == "Nowy klient");
                Assert.Equal("ALFA", posted.Notification.Text);
                Host.MainThread.Invoke(() => posted.Notification.ContentIntent.Send());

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
                Host.MainThread.Invoke(() => Host.Activities.Reverse().ToList().ForEach(x => x.Finish())); // as the user closes the app
                TalteZa.AppContext.Initializer.SetStartupArguments(null, null); // as the next plain launch of the app does
                Environment.SetEnvironmentVariable("HOME", home);
                global::Allaren.Data.CentralDbManager.LinkProvider = centralLink; // the databases of the app's first start again
                TalteZa.Data.DbManager.LinkProviderFactory = profileLinks;
                for (var i = 0; i < appFlags.Count; i++)
                    appFlags[i].SetValue(null, appFlagValues[i]);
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
