using System;
using System.IO;
using System.Linq;
using Allaren.Api;
using Allaren.Data;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Tests.App.Jobs;
using Xunit;

namespace TalteZa.Tests.Api
{
    // The online login the way the profile list starts it: ProfileManager.Login echoes the API stand-in, reads the
    // program settings (ProgramTalteZa.Ustawienia -> VendoMapper.ReadSettings), fills the profile from the employee and
    // company, and the online repositories (clients, the first screen's events) then answer from the stand-in.
    [Collection("ProfileDatabase")]
    public class OnlineLoginTests : IDisposable, IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-online-" + Guid.NewGuid().ToString("N"));

        public OnlineLoginTests(ApiServerFixture api)
        {
            m_api = api;
            TestAppPlatform.EnsureInitialized();
            Directory.CreateDirectory(m_dir);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
        }

        public void Dispose()
        {
            TalteZa.Tests.App.AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }

        private Profile OnlineProfile(string password) => new Profile
        {
            DisplayName = "Online", IsOnline = true, Url = m_api.Url, Port = m_api.Port,
            ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
            AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = password,
        };

        [Fact]
        public void OnlineProfile_LogsIn_ReadsItsSettings_AndListsFromTheApi()
        {
            var profile = OnlineProfile(ApiServerFixture.UserPassword);

            ProfileManager.Instance.Login(profile);
            var settings = SettingsManager.Current;
            var clients = UnitOfWork.Instance.ClientRepository.GetClientList();
            var events = UnitOfWork.Instance.EventRepository.GetEventList(null, null, null, null, null, null);

            Assert.True(profile.IsLogin && UnitOfWork.Instance.IsOnline);
            Assert.Equal(1, profile.AllarenUserID);
            Assert.Equal("Jan Kowalski", profile.AllarenUserDisplayName);
            Assert.Equal("Hurtownia Przykład Sp. z o.o.", profile.CompanyName);
            Assert.Equal("przyklad-0001", profile.AllarenDatabaseHash);
            Assert.Equal(1, CentralUnitOfWork.ProfileRepository.List().Single(p => p.IsLogin).AllarenUserID);
            Assert.Equal(1, settings.WarehouseId);
            Assert.Equal(1, settings.CompanyDefaultPriceGroup);
            Assert.Equal(new[] { "ALFA", "BETA", "GAMMA" }, clients.Select(c => c.Code).OrderBy(c => c));
            Assert.Equal(new[] { "ALFA: Spotkanie handlowe (Jan Kowalski)", "BETA: Telefon w sprawie dostawy (Jan Kowalski)" },
                events.Select(e => $"{e.ClientCode}: {e.Subject} ({e.OwnerName})"));
        }

        [Fact]
        public void WrongPassword_IsRefused_ANewProfileStaysLoggedOut_AKnownOneFallsBackToOffline()
        {
            var newProfile = OnlineProfile("zle-haslo");
            var knownProfile = OnlineProfile("zle-haslo");
            knownProfile.AllarenUserID = 1;

            Assert.Throws<ApiException>(() => ProfileManager.Instance.Login(newProfile));
            Assert.Throws<ApiException>(() => ProfileManager.Instance.Login(knownProfile));

            Assert.False(newProfile.IsLogin);
            Assert.False(CentralUnitOfWork.ProfileRepository.Get(newProfile.Id).IsLogin);
            Assert.True(knownProfile.IsLogin);
            Assert.False(knownProfile.IsOnline);
        }
    }
}
