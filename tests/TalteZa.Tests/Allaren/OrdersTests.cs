using System;
using System.Collections;
using System.IO;
using System.Linq;
using Allaren.Data;
using Allaren.Logic;
using Allaren.Modules.Orders.UI.ViewModels;
using ELMEVEX.Data.DB.SQLite;
using TalteZa;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Orders (Allaren half) on an online profile (orders live on the server): the order's positions page lists the positions the
    // API stand-in holds for the order, and none for an order without positions.
    [Collection(nameof(XamFormsTestHost))]
    public class OrdersTests : IDisposable, IClassFixture<ApiServerFixture>
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-allaren-orders-" + Guid.NewGuid().ToString("N"));

        public OrdersTests(ApiServerFixture api)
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
            TalteZa.Tests.App.AppLogout.RunAndWait();
            try { Directory.Delete(m_dir, true); } catch (IOException) { }
        }

        private static string[] Positions(int orderId) => XamFormsTestHost.Current.Run(() =>
            System.Threading.Tasks.Task.FromResult(((IEnumerable)new OrderPositionsVM(() => orderId, null).Items)
                .Cast<TalteZa.Modules.Orders.ViewModels.OrderPositionListItemVM>()
                .Select(x => x.Model.Id + ": " + x.Model.Quantity).ToArray()));

        [Fact]
        public void OrderPositionsPage_ListsThePositionsOfTheOrder()
        {
            Assert.True(UnitOfWork.Instance.IsOnline);
            Assert.Equal(new[] { "1: 100" }, Positions(1));
            Assert.Empty(Positions(2));
        }
    }
}
