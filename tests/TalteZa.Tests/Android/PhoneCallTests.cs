using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Hosting;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using TalteZa.XamAndroid.Device;
using TalteZa.Android.Activities;
using TalteZa.Tests.XamForms;
using ELMEVEX.Utils;
using Xunit;

namespace TalteZa.Tests.Android
{
    // An incoming call, answered and ended, from a number of the example profile's phone book (Marek Wójcik, Sklep Beta):
    // the phone-state broadcasts reach the manifest's receiver, which hands the ended call to the phone-call listeners;
    // the add-event listener posts its notification, and a tap on it (the app closed) opens adding an event. Set up as
    // PushNotificationTests; the example profile is signed in first through a start link.
    [Collection(nameof(XamFormsTestHost))]
    public class PhoneCallTests
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));

        [Fact]
        public void IncomingCallEnded_TapOnItsNotification_OpensAddingAnEvent()
        {
            var testHost = XamFormsTestHost.Current;
            var dir = Path.Combine(Path.GetTempPath(), "talteza-calls-" + Guid.NewGuid().ToString("N"));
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
                var start = new Intent(global::Android.App.Application.Context, typeof(SplashActivity));
                start.PutExtra("StartupLink", "talteza://crm/clients/show?id=1");
                start.PutExtra("StartupProfile", "1"); // the example profile of a new central database
                Host.MainThread.Invoke(() => Host.Launch(start));
                Assert.Equal("ClientVM", WaitForWindow("ClientVM"));
                TalteZa.Data.Settings.SettingsManager.AddEventAfterPhoneCall = true; // the profile's setting (example data: off)

                foreach (var state in new[] { "RINGING", "OFFHOOK", "IDLE" })
                {
                    var intent = new Intent("android.intent.action.PHONE_STATE");
                    intent.PutExtra("state", state);
                    intent.PutExtra("incoming_number", "603555666");
                    Host.MainThread.Invoke(() => new PhoneCallReceiver().OnReceive(global::Android.App.Application.Context, intent));
                }
                (string Tag, int Id, Notification Notification) posted = default;
                for (var i = 0; i < 400 && posted.Notification == null; i++)
                {
                    Thread.Sleep(25);
                    posted = NotificationManager.Posted.LastOrDefault(x => x.Notification.Text?.StartsWith("Zakończono rozmowę z Sklep Beta s.c. - Marek Wójcik (603555666)") == true);
                }
                Assert.NotNull(posted.Notification);

                Host.MainThread.Invoke(() => Host.Activities.Reverse().ToList().ForEach(x => x.Finish())); // the user left the app
                Host.MainThread.Invoke(() => posted.Notification.ContentIntent.Send());
                Assert.Equal("EventKindsVM", WaitForWindow("EventKindsVM"));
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

        // The view model of the app's top window once it is of the given type (or the last one seen).
        private static string WaitForWindow(string typeName)
        {
            object card = null;
            for (var i = 0; i < 400 && card?.GetType().Name != typeName; i++)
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
            return card?.GetType().Name;
        }
    }
}
