using System.Threading.Tasks;
using Allaren.Logic;
using Allaren.UI;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Tests.XamForms;

namespace TalteZa.Tests.App
{
    /// <summary>Leaves a profile the way the app's Logout command does, for the tests that log a profile in through
    /// ProfileManager: the dictionaries, lookups and settings cached for it are dropped (the next profile reads its own).</summary>
    internal static class AppLogout
    {
        public static void Run()
        {
            ClearCaches();
            ProfileManager.Instance.Logout();
        }

        public static void ClearCaches()
        {
            DbDictionaries.ClearCache();
            ListLookupManager.ClearCache();
            SettingsManager.Clear();
        }

        /// <summary>Lets the work a test's last step posted to the UI thread (a list refreshed after its card closed) run while
        /// the profile is still in, logs out from the test's thread and waits for the work the logout posts to the UI thread
        /// (the theme refreshed from the central database) to run while the test's databases are still there.</summary>
        public static void RunAndWait()
        {
            XamFormsTestHost.Current.Run(() => Task.CompletedTask);
            Run();
            XamFormsTestHost.Current.Run(() => Task.CompletedTask);
        }
    }
}
