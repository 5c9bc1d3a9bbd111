using System;
using System.IO;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Tests.Api;
using TalteZa.Tests.App;
using TalteZa.Tests.App.Jobs;

namespace TalteZa.Tests.Allaren
{
    /// <summary>An online profile signed in to the API stand-in, with its databases in a folder of its own, for the tests of the
    /// Allaren modules whose records live on the server; logged out as the app does at the end.</summary>
    public abstract class AllarenOnlineProfile : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-allaren-online-" + Guid.NewGuid().ToString("N"));

        protected AllarenOnlineProfile(ApiServerFixture api)
        {
            if (!(VendoAppPlatformCore.Current is VendoAppPlatform)) // another test may have left a platform of its own
                VendoAppPlatformCore.Initialize(new TestAppPlatform());
            Directory.CreateDirectory(m_dir);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
            SettingsManager.Clear();
            ProfileManager.Instance.Login(new Profile
            {
                DisplayName = "Online", IsOnline = true, Url = api.Url, Port = api.Port,
                ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
                AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = ApiServerFixture.UserPassword,
            });
        }

        public void Dispose()
        {
            AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }
    }
}
