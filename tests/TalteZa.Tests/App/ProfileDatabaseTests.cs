using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Allaren.Data;
using ELMEVEX.Data.DB.SQLite;
using ELMEVEX.Sql;
using TalteZa.Data;
using TalteZa.Data.Sql;
using TalteZa.Entities;
using Xunit;

namespace TalteZa.Tests.App
{
    // The profile database as the app opens it: DbManager applies ProfileDb_v1..v23 (and, for the example profile,
    // the example data) from the app's embedded resources; the lists read it through the *Table classes.
    [Collection("ProfileDatabase")]
    public class ProfileDatabaseTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-app-" + Guid.NewGuid().ToString("N"));

        public class ArticleRow
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string UnitCode { get; set; }
        }

        public ProfileDatabaseTests()
        {
            Directory.CreateDirectory(m_dir);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
        }

        public void Dispose()
        {
            TestFolders.Leave(m_dir);
        }

        private static IList<ArticleRow> ArticleList(int groupId, string searchFilter)
        {
            var rules = new List<SqlSearchFilerRule>();
            var query = new SqlQuerySelect();
            var a = query.From.Add<ArticleTable>("a");
            var u = query.Join.Add(SqlClauseJoinEntryType.Left, a.Unit());
            query.Select.Add(a.Id, nameof(ArticleRow.Id));
            query.Select.Add(a.Code, nameof(ArticleRow.Code)).AddToSearchFilter(rules);
            query.Select.Add(a.Name, "Name").AddToSearchFilter(rules);
            query.Select.Add(u.Code, nameof(ArticleRow.UnitCode));
            query.Where.AddEquals(a.Group1Id, SqlExpression.Argument(groupId));
            if (searchFilter != null)
                query.Where.Add(SqlExpression.SearchFilter(searchFilter, rules));
            query.OrderBy.Add(a.Code);
            return DbManager.Execute<ArticleRow>(query).ToList();
        }

        [Fact]
        public void ExampleProfile_ListsArticlesOfAGroupWithTheirUnits_AndNarrowsThemBySearchText()
        {
            DbManager.InitializeDatabase(1, true);

            var drinks = ArticleList(1, null);
            var coffee = ArticleList(1, "KAWA");

            Assert.Equal(new[] { "KAWA-1KG:kg", "WODA-05:szt." }, drinks.Select(x => x.Code + ":" + x.UnitCode));
            Assert.Equal(new[] { 4 }, coffee.Select(x => x.Id));
        }

        [Fact]
        public void ProfileDatabase_ReachesTheLastSchemaVersion_ExampleRowsOnlyOnceAndOnlyForTheExampleProfile()
        {
            DbManager.InitializeDatabase(2, false);
            var version = DbManager.ExecuteScalar<int>("PRAGMA user_version");
            var ownRows = DbManager.ExecuteScalar<int>("SELECT count(*) FROM tb_article");

            DbManager.InitializeDatabase(3, true);
            DbManager.InitializeDatabase(3, true);
            var exampleRows = DbManager.ExecuteScalar<int>("SELECT count(*) FROM tb_article");

            Assert.Equal(23, version);
            Assert.Equal(0, ownRows);
            Assert.Equal(5, exampleRows);
        }

        [Fact]
        public void CentralDatabase_IsCreatedOnceWithProfilesPrintersAndSettings()
        {
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "TalteZaCentral.db3")};Pooling=False");

            CentralDbManager.InitializeDatabase();
            CentralDbManager.InitializeDatabase();

            using (var link = CentralDbManager.CreateLink())
            {
                Assert.Equal(1, link.ExecuteScalar<int>("PRAGMA user_version"));
                Assert.Equal(new[] { "tb_printer", "tb_profile", "tb_setting" },
                    link.ExecuteColumnScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table' AND name LIKE 'tb_%' ORDER BY name"));
            }
        }
    }
}
