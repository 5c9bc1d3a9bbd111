/*
 * Runs the ELMEVEX data layer against a real SQLite file in a temporary folder: entity mapping
 * from DataAnnotations attributes, the SQL query builder, transactions that span several links, a
 * repository's update hook, database-assigned keys with JSON settings, and user_version
 * migrations. xUnit creates a new instance for each test, so each test gets its own folder,
 * database file and provider. Dispose releases pooled connections before it deletes the folder.
 * Tests that use tb_item call CreateSchema first, and the other tests create their own tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using ELMEVEX.Data;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.SQLite;
using ELMEVEX.Sql;
using Xunit;

namespace TalteZa.Tests.Data
{
    /// <summary>
    /// Goods is 3, not 1, so the read-back check in the first test would catch a mapping that used
    /// the member's position instead of its value.
    /// </summary>
    public enum ItemKind { Service = 0, Goods = 3 }

    /// <summary>
    /// The Id is nullable and not generated by the database, so the caller supplies every key;
    /// NewItem always sets one.
    /// </summary>
    [Table("tb_item", Schema = "main")]
    public class Item
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("price")]
        public decimal Price { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("kind")]
        public ItemKind Kind { get; set; }

        [Column("created")]
        public DateTime? Created { get; set; }

        /// <summary>
        /// tb_item has no column for this get-only property, and it has no Column attribute.
        /// </summary>
        public string NotMapped => Name + "!";
    }

    [Table("tb_profile")]
    public class Profile
    {
        /// <summary>
        /// The database assigns this key: the identity test checks that Upsert writes the new ids
        /// back into the objects.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }

        [Column("settings")]
        public string Settings { get; set; }
    }

    /// <summary>
    /// Describes tb_item for the query builder, and each getter asks the base for the named column.
    /// </summary>
    public class ItemTable : SqlTable
    {
        public ItemTable() : base("tb_item") { }
        public SqlColumn Id => Column("id");
        public SqlColumn Name => Column("name");
        public SqlColumn Price => Column("price");
        public SqlColumn Flag => Column("flag");
        /// <summary>
        /// The test data uses flag 2 (binary 10) for active rows and 0 for inactive ones, so bit 1
        /// counts from zero: 2 is on and 0 is off.
        /// </summary>
        public SqlExpression IsActive => SqlExpression.IsBitOn(Flag, 1);
    }

    /// <summary>
    /// Result shape for Execute&lt;ItemRow&gt;; its property names match the aliases that the query
    /// passes to Select.Add, and Title is the alias for name.
    /// </summary>
    public class ItemRow
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>A repository the way the app's offline repositories use DbRepository (hooks write through their own links).</summary>
    public class ItemRepository : DbRepository<Item>
    {
        private readonly IDbLinkProvider m_provider;
        public ItemRepository(IDbLinkProvider provider) { m_provider = provider; }
        /// <summary>
        /// Each call opens a new link from the provider, so hooks and repository calls never share
        /// one link object.
        /// </summary>
        protected override IDbLink CreateLink() => m_provider.CreateLink();
        protected override void OnUpdated(Item entity)
        {
            // The hook opens its own link instead of using the caller's, yet the transaction test
            // expects tb_log to be empty after an uncommitted outer transaction, so a row written
            // here must join that transaction.
            using (var link = CreateLink())
                link.ExecuteNonQuery("INSERT INTO tb_log(item_id) VALUES ({0})", entity.Id);
        }
    }

    public sealed class DataLayerTests : IDisposable
    {
        /// <summary>
        /// Both statements go to SQLite in one ExecuteNonQuery call; created is TEXT, so Created
        /// round-trips through text.
        /// </summary>
        private const string Schema = "CREATE TABLE tb_item (id INTEGER PRIMARY KEY, name TEXT, price NUMERIC, flag INTEGER NOT NULL DEFAULT 0, kind INTEGER, created TEXT);"
                                    + "CREATE TABLE tb_log (item_id INTEGER);";
        /// <summary>
        /// A Guid in "N" form (32 hex digits, no hyphens) keeps each test's folder apart from the
        /// others.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "talteza-data-" + Guid.NewGuid().ToString("N"));
        private readonly SQLiteLinkProvider m_provider;

        public DataLayerTests()
        {
            // SQLite creates a missing database file but not its folder, so the folder must exist
            // first.
            Directory.CreateDirectory(m_folder);
            // a connection string with settings Microsoft.Data.Sqlite does not know, as the Android host builds it
            m_provider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_folder, "profile.sqlite")};Pooling=False;MaxPoolSize=100");
        }

        public void Dispose()
        {
            // A connection still held in Microsoft.Data.Sqlite's pool keeps profile.sqlite open,
            // which can make the recursive delete fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(m_folder, true);
        }

        private void CreateSchema()
        {
            using (var link = m_provider.CreateLink())
                link.ExecuteNonQuery(Schema);
        }

        /// <summary>
        /// Every item is Goods with the same fixed creation time, and flag defaults to 0, so items
        /// are inactive unless flag is given.
        /// </summary>
        private static Item NewItem(int id, string name, decimal price, int flag = 0)
            => new Item { Id = id, Name = name, Price = price, Flag = flag, Kind = ItemKind.Goods, Created = new DateTime(2024, 5, 1, 10, 30, 0) };

        [Fact]
        public void Entity_IsInsertedReadQueriedUpdatedAndDeleted()
        {
            CreateSchema();
            using (var link = m_provider.CreateLink())
            {
                // The third name holds a quote and SQL text; the test reads it back unchanged and
                // later queries still find tb_item, so values must be sent as parameters.
                var inserted = link.InsertReturning(new[] { NewItem(1, "Bolt", 2.5m, 2), NewItem(2, "Nut", 0.75m), NewItem(3, "O'Brien'); DROP TABLE tb_item;--", 9m, 2) });
                Assert.Equal(3, inserted.Count);

                var read = link.GetByKey<Item>(1);
                Assert.Equal(("Bolt", 2.5m, ItemKind.Goods, new DateTime(2024, 5, 1, 10, 30, 0)), (read.Name, read.Price, read.Kind, read.Created.Value));
                Assert.Equal("O'Brien'); DROP TABLE tb_item;--", link.GetByKey<Item>(3).Name);

                // the builder: filter, bit flag, search filter, order, limit
                var query = new SqlQuerySelect();
                var t = query.From.Add<ItemTable>();
                query.Select.Add(t.Id, nameof(ItemRow.Id));
                var rules = new List<SqlSearchFilerRule>();
                // The search rule reuses the Expression of the select entry for name, so filtering
                // applies Lower to the same column that is returned as Title.
                rules.Add(SqlExpression.SearchFilterRule("Lower", query.Select.Add(t.Name, nameof(ItemRow.Title)).Expression));
                query.Select.Add(t.IsActive, nameof(ItemRow.IsActive));
                // Trace: Bolt (2.5, flag 2) passes; Nut (0.75) fails the price test; O'Brien (9,
                // flag 2) passes; sorting by name descending puts O'Brien before Bolt, giving ids
                // 3 then 1.
                query.Where.Add(t.Price.IsGreaterOrEqual(1m));
                query.Where.Add(t.IsActive);
                query.OrderBy.Add(t.Name, SqlClauseOrderByEntryType.Desc);
                var rows = link.Execute<ItemRow>(query);
                Assert.Equal(new[] { 3, 1 }, rows.Select(r => r.Id));
                Assert.All(rows, r => Assert.True(r.IsActive));

                // Only item 3's name holds both words when case is ignored, and ExecuteScalar
                // reads the first column of the first row, so the 3 is the Id, not a count.
                query.Where.Add(SqlExpression.SearchFilter("BRIEN drop", rules));
                Assert.Equal(3, link.ExecuteScalar<int>(query));
                // A limit of 0 returns no rows, so zero is a real limit and does not mean "no
                // limit".
                query.Limit = 0;
                Assert.Empty(link.Execute(query));

                // update and delete through the query builder and through the entity
                var update = new SqlQueryUpdate("main.tb_item");
                update.Set.Add("price", SqlExpression.Argument(3m));
                // The schema-qualified name resolves to the same table; ids 1 and 2 match, so 2
                // rows change and Nut's 0.75 becomes 3.
                update.Where.Add(SqlExpression.In(update.Table.Column("id"), new[] { 1, 2 }));
                Assert.Equal(2, link.ExecuteNonQuery(update));
                Assert.Equal(3m, link.GetByKey<Item>(2).Price);
                // read was loaded before the update, so it still holds price 2.5; the upsert
                // writes the whole entity back, and the returned copy shows Bolt M8 at 2.5, not 3.
                read.Name = "Bolt M8";
                Assert.Equal(("Bolt M8", 2.5m), link.UpsertReturning(new[] { read }).Select(x => (x.Name, x.Price)).Single());

                Assert.Equal(1, link.Delete(new[] { read }));
                var delete = new SqlQueryDelete("tb_item");
                // AddEquals compares name with the value "Nut", so the table keeps only item 3.
                delete.Where.AddEquals(delete.From.Column("name"), "Nut");
                link.ExecuteNonQuery(delete);
                Assert.Null(link.GetByKey<Item>(1));
                Assert.Equal(new[] { 3 }, link.EntityQuery<Item>().Select(x => x.Id.Value));
                // {0} is bound as an argument, just like in the entity queries, so the quote in
                // the pattern needs no escaping.
                Assert.Equal(1L, link.ExecuteScalar<long>("SELECT count(*) FROM tb_item WHERE name LIKE {0}", "O'Brien%"));
            }
        }

        [Fact]
        public void Transaction_LeavesNothingUnlessCommitted_AndLinksOpenedInsideTakePart()
        {
            CreateSchema();
            var repository = new ItemRepository(m_provider);
            // tx is disposed without Commit, so both inserts must disappear, including the one
            // made through the repository's separate link.
            using (var link = m_provider.CreateLink())
            using (var tx = link.Begin())
            {
                link.InsertReturning(new[] { NewItem(1, "a", 1m) });
                repository.Upsert(NewItem(2, "b", 1m));        // own link and own Begin: joins this transaction
            }
            using (var link = m_provider.CreateLink())
            {
                Assert.Equal(0, link.ExecuteScalar<int>("SELECT count(*) FROM tb_item"));
                Assert.Equal(0, link.ExecuteScalar<int>("SELECT count(*) FROM tb_log"));
            }

            // Here the outer transaction commits, and the three upserts from the repository's own
            // links become visible to later links.
            using (var link = m_provider.CreateLink())
            using (var tx = link.Begin())
            {
                repository.Upsert(new[] { NewItem(1, "a", 1m), NewItem(2, "b", 1m), NewItem(3, "c", 1m) });
                tx.Commit();
            }
            Assert.Equal(new[] { 1, 2, 3 }, repository.GetIds().OrderBy(x => x));
            Assert.Equal("b", repository.Get(2).Name);

            repository.DeleteList(new[] { 2 }, deleteFromOffline: true);     // keeps 2, deletes the rest
            Assert.Equal(new[] { 2 }, repository.GetIds());
            Assert.True(repository.Delete(repository.Get(2)));
            Assert.Empty(repository.GetIds());
        }

        [Fact]
        public void IdentityKey_IsGivenOnInsert_AndSettingsAreKeptAsJson()
        {
            using (var link = m_provider.CreateLink())
            {
                // With AUTOINCREMENT on a new table, the first two ids are 1 and 2.
                link.ExecuteNonQuery("CREATE TABLE tb_profile (id INTEGER PRIMARY KEY AUTOINCREMENT, settings TEXT)");
                var first = new Profile { Settings = ModelManager.ToString(new[] { true, false }) };
                var second = new Profile { Settings = ModelManager.ToString(ItemKind.Goods) };
                // Both objects start with Id 0 and are inserted; the ids that SQLite assigns are
                // copied back into them.
                Assert.Equal(2, link.Upsert(new[] { first, second }));
                Assert.Equal((1L, 2L), (first.Id, second.Id));

                Assert.Equal(new[] { true, false }, ModelManager.FromString<bool[]>(link.GetByKey<Profile>(1L).Settings));
                Assert.Equal(ItemKind.Goods, ModelManager.FromString<ItemKind>(link.GetByKey<Profile>(2L).Settings));
                // A null string reads back as null rather than throwing.
                Assert.Null(ModelManager.FromString<string[]>(null));
            }
        }

        [Fact]
        public void UserVersionMigrations_RunInOrder_OnceEach()
        {
            // Each key is the user_version that its script produces; script 3 needs the row from
            // script 2 to satisfy its REFERENCES clause.
            var scripts = new Dictionary<int, string>
            {
                [1] = "CREATE TABLE tb_a (id INTEGER PRIMARY KEY, name TEXT);",
                [2] = "ALTER TABLE tb_a ADD COLUMN code TEXT; INSERT INTO tb_a (id, name, code) VALUES (1, 'x', 'X');",
                [3] = "CREATE TABLE tb_b (a_id INTEGER REFERENCES tb_a(id)); INSERT INTO tb_b VALUES (1);",
            };
            var applied = new List<int>();

            // the way DbManager.InitializeDatabase migrates the profile database
            void Migrate(int maxVersion)
            {
                using (var link = m_provider.CreateLink())
                using (var tx = link.Begin())
                {
                    link.ExecuteNonQuery("PRAGMA foreign_keys = ON");
                    var dbVersion = link.ExecuteScalar<int>("PRAGMA user_version");
                    // Trace: a new database reports user_version 0, so Migrate(2) runs scripts 1
                    // and 2, Migrate(3) runs only 3, and the second Migrate(3) finds 3 and runs
                    // nothing.
                    while (dbVersion < maxVersion)
                    {
                        var newVersion = ++dbVersion;
                        link.ExecuteNonQuery(scripts[newVersion]);
                        // The version changes inside the same transaction as its script, so a
                        // failed script leaves both the schema and the version as they were.
                        link.ExecuteNonQuery($"PRAGMA user_version={newVersion}");
                        applied.Add(newVersion);
                    }
                    tx.Commit();
                }
            }

            Migrate(2);
            Migrate(3);
            Migrate(3);

            Assert.Equal(new[] { 1, 2, 3 }, applied);
            using (var link = m_provider.CreateLink())
            {
                Assert.Equal(3, link.ExecuteScalar<int>("PRAGMA user_version"));
                // The join needs the X row from script 2 and the reference row from script 3, so
                // it proves both scripts ran.
                Assert.Equal("X", link.ExecuteScalar<string>("SELECT a.code FROM tb_b b JOIN tb_a a ON a.id = b.a_id"));
            }
        }
    }
}
