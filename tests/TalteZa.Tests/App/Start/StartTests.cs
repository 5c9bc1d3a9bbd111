using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Logic;
using Allaren.Modules.Profiles;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Tests.XamForms;
using TalteZa.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Start
{
    // The start of the app: VendoXamApp is created with the real AppComponentsManager (over the app's assembly) and its
    // OnStart shows the profile list when the central database holds a profile (a new one holds the example profile), the
    // new-profile form when it holds none.
    [Collection(nameof(XamFormsTestHost))]
    public class StartTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-start-" + Guid.NewGuid().ToString("N"));

        private sealed class TestApp : VendoXamApp
        {
            protected override void OpenStore() { }
            protected override void CloseApplication() { }
            protected override Task InitializePushNotifications() => Task.CompletedTask;
        }

        public StartTests()
        {
            Directory.CreateDirectory(m_dir);
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "TalteZaCentral.db3")};Pooling=False");
            CentralDbManager.InitializeDatabase();
        }

        public void Dispose() => TestFolders.Leave(m_dir);

        private static object StartApp() => XamFormsTestHost.Current.Run(async () =>
        {
            var app = new TestApp();
            app.SendStart();
            await Task.Yield();
            return app.ActiveViewModel;
        });

        [Fact]
        public void OnStart_ShowsTheProfileList_OrTheNewProfileForm()
        {
            Assert.IsType<ProfilesVM>(StartApp());
            Assert.True(CentralUnitOfWork.ProfileRepository.List().Single().IsExample);

            CentralUnitOfWork.ProfileRepository.Delete(CentralUnitOfWork.ProfileRepository.List().Single());

            Assert.IsType<ProfileVM>(StartApp());
        }
    }
}
