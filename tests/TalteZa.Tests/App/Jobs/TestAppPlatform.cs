using TalteZa;

namespace TalteZa.Tests.App.Jobs
{
    /// <summary>The app platform of the tests: the base's HTTP transport, initialized once the way the app's start does it
    /// (unless the Android platform of the launcher test is current already; another test's plain core platform is replaced).</summary>
    internal sealed class TestAppPlatform : VendoAppPlatform
    {
        private static readonly object s_lock = new object();

        public static void EnsureInitialized()
        {
            lock (s_lock)
                if (!(VendoAppPlatformCore.Current is VendoAppPlatform))
                    Initialize(new TestAppPlatform());
        }

        /// <summary>A question is an alert of the current page, as the app's Forms platform (014) asks it.</summary>
        public override System.Threading.Tasks.Task<bool> ShowConfirmation(string title, string message)
            => Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, "Tak", "Nie");

        /// <summary>Each test opens its own central database; a profile's database is opened when the profile is
        /// initialized, as the Android platform's database does.</summary>
        protected override void OnInitializeDatabase()
        {
            global::Allaren.Logic.ProfileManager.Instance.ProfileInitialized += (s, e) =>
            {
                if (Current == this) // not once the launcher test's Android platform has taken over
                    TalteZa.Data.DbManager.InitializeDatabase(e.profileId, e.isExample);
            };
        }
    }
}
