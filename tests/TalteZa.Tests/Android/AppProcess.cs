using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Hosting;
using ELMEVEX.Data.DB;
using FenraNix.UI;
using FenraNix.UI.XamForms;
using TalteZa.Android.Activities;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;

namespace TalteZa.Tests.Android
{
    /// <summary>
    /// The app started as a new process would have it, for the tests that start it through the Android stand-in (links,
    /// notifications, calls): its own home folder with a new central database, its own main thread, the app's own Forms
    /// platform. The app's process sets its platform and databases up once; disposing leaves them as they were found and
    /// gives the Forms test host back.
    /// </summary>
    internal sealed class AppProcess : IDisposable
    {
        private static readonly PropertyInfo s_instance = typeof(XamFormsPlatform).GetProperty(nameof(XamFormsPlatform.Instance));
        private readonly XamFormsTestHost m_testHost = XamFormsTestHost.Current;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-app-" + Guid.NewGuid().ToString("N"));
        private readonly string m_home = Environment.GetEnvironmentVariable("HOME");
        private readonly UiThread m_mainThread = Host.MainThread;
        private readonly IDbLinkProvider m_centralLink = global::Allaren.Data.CentralDbManager.LinkProvider;
        private readonly Func<int, IDbLinkProvider> m_profileLinks = TalteZa.Data.DbManager.LinkProviderFactory;
        private readonly PropertyInfo[] m_appFlags = new[] { "PlatformInitialized", "AppForServiceInitialized" }
            .Select(x => typeof(TalteZa.Android.VendoXamAndroidApp).GetProperty(x, BindingFlags.Static | BindingFlags.NonPublic)).ToArray();
        private readonly object[] m_appFlagValues;

        public AppProcess()
        {
            m_appFlagValues = m_appFlags.Select(x => x.GetValue(null)).ToArray();
            Directory.CreateDirectory(m_dir);
            Environment.SetEnvironmentVariable("HOME", m_dir);
            s_instance.SetValue(null, null);
            TalteZa.Tests.App.AppLogout.ClearCaches();
            typeof(Xamarin.Forms.Forms).GetField("s_flagsSet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            Host.MainThread = UiThread.Start();
            Host.MainThread.Invoke(() =>
            {
                foreach (var activity in Host.Activities.Reverse().ToList()) // an app another test left running is closed first
                    activity.Finish();
                var documents = Path.Combine(m_dir, "Documents");
                Directory.CreateDirectory(documents);
                global::Allaren.Data.CentralDbManager.LinkProvider = new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(documents, "TalteZaCentral.db3")};Pooling=False");
                TalteZa.Data.DbManager.LinkProviderFactory = id => new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(documents, $"TalteZa{id}.sqlite")};Pooling=False");
                global::Allaren.Data.CentralDbManager.InitializeDatabase();
                // the example profile's database as an earlier start of the app left it: a start with a StartupProfile logs in in the
                // background while the app's start page may read the profile's settings already
                TalteZa.Data.DbManager.InitializeDatabase(1, true);
            });
        }

        /// <summary>Starts the app as a link or a notification does: its launcher with the profile to sign in (by its ID in the
        /// central database; "1" is the example profile of a new one) and the link to open, if any.</summary>
        public static void Start(string profileId, string link = null)
        {
            var intent = new Intent(global::Android.App.Application.Context, typeof(SplashActivity));
            if (link != null)
                intent.PutExtra("StartupLink", link);
            intent.PutExtra("StartupProfile", profileId);
            Host.MainThread.Invoke(() => Host.Launch(intent));
        }

        /// <summary>Starts the app on a new online profile of the API stand-in, signed in as the given employee.</summary>
        public static void StartOnline(ApiServerFixture api, string name, string user, string password)
        {
            var profile = new global::Allaren.Logic.Profile
            {
                DisplayName = name, Url = api.Url, Port = api.Port, IsOnline = true,
                ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
                AllarenUserName = user, AllarenUserPassword = password,
            };
            Host.MainThread.Invoke(() => global::Allaren.Data.CentralUnitOfWork.ProfileRepository.Upsert(profile));
            Start(profile.Id.ToString());
        }

        /// <summary>What the app shows once it is there, read on its main thread (which also runs the activities the app
        /// starts; the server answers in the background), up to 20 s.</summary>
        public static T Until<T>(Func<T> shown) where T : class
        {
            T result = null;
            for (var i = 0; i < 800 && result == null; i++)
            {
                Thread.Sleep(25);
                result = Host.MainThread.Invoke(() =>
                {
                    Host.RunPendingStarts();
                    return shown();
                });
            }
            return result ?? throw new TimeoutException(typeof(T).Name);
        }

        /// <summary>The type name of the view model of the app's top window once it is of the given type (or the last one seen).</summary>
        public static string WaitForWindow(string typeName)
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

        public void Dispose()
        {
            if (global::Allaren.Logic.ProfileManager.Instance.Profile != null)
                Host.MainThread.Invoke(TalteZa.Tests.App.AppLogout.Run);
            Host.MainThread.Invoke(() => { }); // the work the logout posted
            Host.MainThread.Invoke(() => Host.Activities.Reverse().ToList().ForEach(x => x.Finish())); // as the user closes the app
            TalteZa.AppContext.Initializer.SetStartupArguments(null, null); // as the next plain launch of the app does
            Environment.SetEnvironmentVariable("HOME", m_home);
            global::Allaren.Data.CentralDbManager.LinkProvider = m_centralLink; // the databases of the app's first start again
            TalteZa.Data.DbManager.LinkProviderFactory = m_profileLinks;
            for (var i = 0; i < m_appFlags.Length; i++)
                m_appFlags[i].SetValue(null, m_appFlagValues[i]);
            TestFolders.Leave(m_dir);
            Host.MainThread = m_mainThread;
            m_testHost.Run(() =>
            {
                typeof(UIPlatform).GetMethod("OnInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_testHost, null);
                s_instance.SetValue(null, m_testHost);
                return Task.CompletedTask;
            });
        }
    }
}
