using System;
using System.IO;
using System.Linq;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Models.CRM;
using Xunit;

namespace TalteZa.Tests.App
{
    // The client list the way the app asks for it: UnitOfWork.Instance (offline: no online profile) -> ClientRepository.GetClientList,
    // on the example profile's database.
    [Collection("ProfileDatabase")]
    public class ClientListTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-clients-" + Guid.NewGuid().ToString("N"));

        public ClientListTests()
        {
            Directory.CreateDirectory(m_dir);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            DbManager.InitializeDatabase(1, true);
        }

        public void Dispose()
        {
            TestFolders.Leave(m_dir);
        }

        [Fact]
        public void ExampleProfile_ClientList_FiltersByGroupAndSearchText()
        {
            var repository = UnitOfWork.Instance.ClientRepository;

            var all = repository.GetClientList();
            var group1 = repository.GetClientList(filter: new ClientListFilter { Group = 1 });
            var searched = repository.GetClientList("kraków", new ClientListFilter { Group = 1 });

            Assert.False(UnitOfWork.Instance.IsOnline);
            Assert.Equal(new[] { "ALFA", "BETA", "KOWALSKA" }, all.Select(x => x.Code).OrderBy(x => x));
            Assert.Equal(new[] { "BETA", "KOWALSKA" }, group1.Select(x => x.Code).OrderBy(x => x));
            Assert.Equal(new[] { "BETA" }, searched.Select(x => x.Code));
            Assert.Same(repository.GetType(), global::Allaren.Data.AllarenUnitOfWork.Instance.GetRepository<TalteZa.Data.Repositories.IClientRepository>().GetType());
        }
    }
}
