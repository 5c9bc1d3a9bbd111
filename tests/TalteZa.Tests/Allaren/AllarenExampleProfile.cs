using System;
using System.IO;
using Allaren.Data;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa;
using TalteZa.Data;
using TalteZa.Tests.App.Jobs;

namespace TalteZa.Tests.Allaren
{
    /// <summary>The example profile as the app opens it (its database with the example data, the central database, the profile
    /// logged in offline and the app platform), for the Allaren modules' jobs.</summary>
    internal sealed class AllarenExampleProfile : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-allaren-" + Guid.NewGuid().ToString("N"));

        public AllarenExampleProfile()
        {
            Directory.CreateDirectory(m_dir);
            if (!(VendoAppPlatformCore.Current is VendoAppPlatform)) // another test may have left a platform of its own
                VendoAppPlatformCore.Initialize(new TestAppPlatform());
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
            DbManager.InitializeDatabase(1, true);
            ProfileManager.Instance.Login(new Profile { Id = 1, DisplayName = "Przykład", IsExample = true, IsLogin = true, AllarenUserID = 1 });
        }

        public void Dispose()
        {
            TalteZa.Tests.App.AppLogout.RunAndWait();
            try { Directory.Delete(m_dir, true); } catch (IOException) { }
        }
    }
}
