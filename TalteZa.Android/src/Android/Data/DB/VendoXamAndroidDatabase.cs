/*
 * Sets up the SQLite databases: one central file and one file per profile, all in the personal
 * folder. InitializeDatabase configures the central link provider. It also registers the factory
 * DbManager uses to build a provider for each profile id. Profile events are wired so a new
 * profile gets its database initialized and a removed one has it dropped. Profile databases go
 * through CustomSQLiteLinkAdapter, which registers the GetRowIndex aggregate.
 */
using Mono.Data.Sqlite;
using System;
using System.Data.Common;
using System.IO;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.SQLite;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.UI.Lists;
using Allaren.Logic;

namespace TalteZa.Android.Data.DB
{
    static class VendoXamAndroidDatabase
    {
        public static void InitializeDatabase()
        {
            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "TalteZaCentral.db3");

            var builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            // Pooling is off and writes use full sync. MinPoolSize and MaxPoolSize are added as
            // raw connection string keys.
            builder.Pooling = false;
            builder.SyncMode = SynchronizationModes.Full;
            builder.DefaultTimeout = 10000;
            builder.Add("MinPoolSize", 1);
            builder.Add("MaxPoolSize", 100);

            CentralDbManager.LinkProvider = new SQLiteLinkProvider(builder.ToString());

            DbManager.LinkProviderFactory = InitialzieProfileDatabase;

            ProfileManager.Instance.ProfileInitialized += (s, e) =>
            {
                DbManager.InitializeDatabase(e.Item1, e.Item2);
            };
            ProfileManager.Instance.ProfileRemoved += (s, e) =>
            {
                DbManager.DropDatabase(e);
            };
        }

        private static IDbLinkProvider InitialzieProfileDatabase(int id)
        {
            // Profile id 3, for example, maps to TalteZa3.sqlite.
            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), string.Format("TalteZa{0}.sqlite", id));

            var builder = new SqliteConnectionStringBuilder()
            {
                DataSource = path,
                Pooling = false,
                DefaultTimeout = 10000,
                SyncMode = SynchronizationModes.Full
            };
            builder.Add("MinPoolSize", 1);
            builder.Add("MaxPoolSize", 100);

            return new SQLiteLinkProvider(new CustomSQLiteLinkAdapter(), builder.ToString());
        }
    }

    public class CustomSQLiteLinkAdapter : SQLiteLinkAdapter
    {
        /// <summary>
        /// Runs once before the type is first used, so GetRowIndex is registered before this
        /// adapter creates any connection.
        /// </summary>
        static CustomSQLiteLinkAdapter()
        {
            SqliteFunction.RegisterFunction(typeof(GetRowIndexFunction));
        }

        /// <summary>
        /// Returns the connection already opened.
        /// </summary>
        protected override DbConnection CreateConnection(string connectionString)
        {
            var connection = new SqliteConnection(connectionString);

            connection.Open();

            return connection;
        }
    }

    /// <summary>
    /// Two-argument aggregate whose row steps and final value are delegated to the shared
    /// implementation. contextData carries its state between rows.
    /// </summary>
    [SqliteFunction(Name = "GetRowIndex", Arguments = 2, FuncType = FunctionType.Aggregate)]
    public class GetRowIndexFunction : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            TalteZa.Data.DB.GetRowIndexFunction.Step(args, stepNumber, ref contextData);
        }

        public override object Final(object contextData)
        {
            return TalteZa.Data.DB.GetRowIndexFunction.Final(contextData);
        }
    }
}
