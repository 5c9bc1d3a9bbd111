using TalteZa;

namespace TalteZa.Tests.App.Jobs
{
    /// <summary>The app platform of the tests: the base's HTTP transport, initialized once the way the app's start does it
    /// (unless the Android platform of the launcher test is current already).</summary>
    internal sealed class TestAppPlatform : VendoAppPlatformCore
    {
        private static readonly object s_lock = new object();

        public static void EnsureInitialized()
        {
            lock (s_lock)
                if (Current == null)
                    Initialize(new TestAppPlatform());
        }
    }
}
