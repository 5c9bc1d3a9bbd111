using System;
using System.IO;
using System.Linq;
using Allaren.Data;
using Allaren.Data.Repositories;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Models.CRM;
using Vendo.API.DTO;
using Xunit;

namespace TalteZa.Tests.App
{
    // The Allaren half's layouts and list filters, asked from VendoUnitOfWork the way its managers do, kept in the profile database.
    [Collection("ProfileDatabase")]
    public class LocalSettingsTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-settings-" + Guid.NewGuid().ToString("N"));

        public LocalSettingsTests()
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
        public async System.Threading.Tasks.Task LayoutsByOwnerAndListFilters_AreSavedAndReadBack()
        {
            var layouts = AllarenUnitOfWork.Instance.GetRepository<ILayoutRepository>();
            var filters = AllarenUnitOfWork.Instance.GetRepository<IListFilterRepository>();

            await layouts.SetValue(("Clients", (UstawienieWlascicielTyp?)UstawienieWlascicielTyp.Firma, "1"), new[] { "Code", "Name" });
            await filters.SetValue("Clients_filter", new ClientListFilter { Group = 3 });
            var found = await layouts.GetValues<string[]>(new[] { ("Clients", (UstawienieWlascicielTyp?)UstawienieWlascicielTyp.Uzytkownik, "7"), ("Clients", (UstawienieWlascicielTyp?)UstawienieWlascicielTyp.Firma, "1") }, 1);
            var filter = (ClientListFilter)await filters.GetValue(typeof(ClientListFilter), "Clients_filter");

            Assert.Equal(new[] { "Code", "Name" }, found.Single().value);
            Assert.Equal(3, filter.Group);
            Assert.Null(await layouts.GetValue<string[]>("Clients"));
        }
    }
}
