using System;
using System.IO;
using System.Linq;
using System.Threading;
using Allaren.Data;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Tests.Api;
using Vendo.API.DTO.CRM;
using Xunit;

namespace TalteZa.Tests.App
{
    // Synchronization's upload: a client changed offline through the app's repository is registered as a local change,
    // sent to the API stand-in by VendoSynchronizer, read back from it, and its local change record is gone.
    [Collection("ProfileDatabase")]
    public class SynchronizationTests : IDisposable, IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-sync-" + Guid.NewGuid().ToString("N"));

        public SynchronizationTests(ApiServerFixture api)
        {
            m_api = api;
            Directory.CreateDirectory(m_dir);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            DbManager.InitializeDatabase(1, true);
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
            ProfileManager.Instance.Login(new Profile
            {
                Id = 1, IsLogin = true, Url = api.Url, Port = api.Port,
                ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
                AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = ApiServerFixture.UserPassword,
            });
        }

        public void Dispose()
        {
            AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }

        [Fact]
        public void ClientChangedOffline_IsUploadedToTheApi_AndItsLocalChangeRecordIsCleared()
        {
            var repository = UnitOfWork.Instance.ClientRepository;
            var client = repository.Get(2);
            client.Name = "Beta Sklepy (zmiana offline)";
            client.SetUserChanged(true);
            repository.Upsert(client);
            var registered = UnitOfWork.Instance.MobileRecordRepository.Get(2, (int)client.GetDataType());

            VendoSynchronizer.SynchronizeEntity(client, CancellationToken.None);

            var onServer = m_api.Api.VendoUserContext.CRMKlienci.Lista(new KlientZapytanieDTO { KlienciID = new[] { 2 } }).Rekordy.Single();
            Assert.False(UnitOfWork.Instance.IsOnline);
            Assert.NotNull(registered);
            Assert.Equal("Beta Sklepy (zmiana offline)", onServer.Nazwa);
            Assert.Null(UnitOfWork.Instance.MobileRecordRepository.Get(2, (int)client.GetDataType()));
            Assert.Equal("Beta Sklepy (zmiana offline)", repository.Get(2).Name);
        }
    }
}
