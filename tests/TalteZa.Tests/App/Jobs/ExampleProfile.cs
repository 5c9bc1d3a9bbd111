using System;
using System.IO;
using Allaren.Data;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Data.Settings;

namespace TalteZa.Tests.App.Jobs
{
    /// <summary>The example profile as the app opens it: its own database with the example data (DbManager), the central
    /// database, the profile logged in through ProfileManager (offline, no API) and the app platform.</summary>
    internal sealed class ExampleProfile : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-jobs-" + Guid.NewGuid().ToString("N"));

        public ExampleProfile()
        {
            Directory.CreateDirectory(m_dir);
            TestAppPlatform.EnsureInitialized();
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
            DbManager.InitializeDatabase(1, true);
            SettingsManager.Clear(); // what the app's logout does; the profile's settings are read anew
            DbDictionaries.ClearCache(); // so are its dictionaries
            ProfileManager.Instance.Login(new Profile { Id = 1, DisplayName = "Przykład", IsExample = true, IsLogin = true, AllarenUserID = 21 });
        }

        public void Dispose()
        {
            AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }
    }
}
