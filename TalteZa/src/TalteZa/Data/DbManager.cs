using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Allaren.Framework;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;

namespace TalteZa.Data
{
    public static class DbManager
    {
        /// <summary>
        /// Highest schema version; the script ProfileDb_v{n}.sql is loaded for every n above the
        /// database's current version up to this value.
        /// </summary>
        private const int MaxDatabaseVersion = 23;

        private static IDbLinkProvider s_linkProvider;
        private static IDbCursorManager s_cursorManager;

        /// <summary>
        /// Must be set before InitializeDatabase; it receives the id passed there and returns the
        /// provider that every later link comes from.
        /// </summary>
        public static Func<int, IDbLinkProvider> LinkProviderFactory { get; set; }

        /// <summary>
        /// Null until InitializeDatabase has run.
        /// </summary>
        public static IDbLinkProvider LinkProvider { get { return s_linkProvider; } }

        public static IDbCursorManager CursorManager { get { return s_cursorManager; } }

        public static void InitializeDatabase(int id, bool isExample)
        {
            // Calling InitializeDatabase again replaces both the provider and the cursor manager
            // for all later calls.
            s_linkProvider = LinkProviderFactory(id);
            s_cursorManager = s_linkProvider.CreateCursorManager();
            using (var link = CreateLink())
            {
                using (var tx = link.Begin())
                {
                    link.ExecuteNonQuery("PRAGMA foreign_keys = ON");

                    // get version of database
                    var dbVersion = link.ExecuteScalar<int>("PRAGMA user_version");
                    // The starting version is kept so that example data is loaded only into a
                    // database that had no schema before this call, since SQLite reports
                    // user_version 0 for a new file.
                    var fromVersion = dbVersion;

                    // Each pass applies the next script and then records its number, e.g. a
                    // database at version 21 runs ProfileDb_v22.sql, sets user_version to 22, then
                    // does the same for 23; a database already at 23 or above skips the loop.
                    while (dbVersion < MaxDatabaseVersion)
                    {
                        var newVersion = ++dbVersion;
                        var sql = ResourceHelper.GetResourceString(typeof(DbManager).GetTypeInfo().Assembly,
                            $"TalteZa.Resources.Sqls.ProfileDb_v{newVersion}.sql");
                        link.ExecuteNonQuery(sql);
                        // The version is written after each script inside the same transaction, so
                        // it is committed only together with the scripts that produced it.
                        link.ExecuteNonQuery($"PRAGMA user_version={newVersion}");
                    }

                    //Grupa przykładów
                    if (isExample && fromVersion == 0)
                    {
                        link.ExecuteNonQuery("PRAGMA foreign_keys = OFF");                        

                        // Runs ten example scripts in order, named with two-digit numbers from 01
                        // to 10 (PadLeft turns 1 into "01").
                        for(int i =  1; i <= 10; i++)
                        {
                            var sql = ResourceHelper.GetResourceString(typeof(DbManager).GetTypeInfo().Assembly, "TalteZa.Resources.Sqls.Example.ProfileDb_Example_" + i.ToString().PadLeft(2, '0') + ".sql");
                            link.ExecuteNonQuery(sql);
                        }

                        link.ExecuteNonQuery("PRAGMA foreign_keys = ON");
                    }

                    // Commit is reached only if every migration and example statement succeeded;
                    // an exception skips it while the using blocks still dispose the transaction
                    // and the link.
                    tx.Commit();
                }
            }
        }

        /// <summary>
        /// Every call throws NotSupportedException.
        /// </summary>
        public static void DropDatabase(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The caller owns the returned link and must dispose it; before InitializeDatabase this
        /// throws NullReferenceException because no provider is set.
        /// </summary>
        public static IDbLink CreateLink()
        {
            return s_linkProvider.CreateLink();
        }

        /// <summary>
        /// Opens a fresh link for this one query and disposes it before returning the result;
        /// unlike the write helpers below, no transaction is begun here.
        /// </summary>
        public static QueryResult Execute(string queryFormat, params object[] agrs)
        {
            using (var link = CreateLink())
            {
                return link.Execute(queryFormat, agrs);
            }
        }

        public static QueryResult Execute(IQuerySource query)
        {
            using (var link = CreateLink())
            {
                return link.Execute(query);
            }
        }

        public static QueryObjectResult<T> Execute<T>(string queryFormat, params object[] agrs)
        {
            using (var link = CreateLink())
            {
                return link.Execute<T>(queryFormat, agrs);
            }
        }

        public static QueryObjectResult<T> Execute<T>(IQuerySource query)
            where T : new()
        {
            using (var link = CreateLink())
            {
                return link.Execute<T>(query);
            }
        }

        /// <summary>
        /// The property resolver and the item filler are passed straight through to the link
        /// unchanged.
        /// </summary>
        public static QueryObjectResult<T> Execute<T>(IQuerySource query, QueryObjectResultPropertyResolver customPropertyResolver)
            where T : new()
        {
            using (var link = CreateLink())
            {
                return link.Execute<T>(query, customPropertyResolver);
            }
        }

        public static QueryObjectResult<T> Execute<T>(IQuerySource query, QueryObjectResultPropertyResolver customPropertyResolver, QueryObjectResultItemFiller<T> additionalFiller)
            where T : new()
        {
            using (var link = CreateLink())
            {
                return link.Execute<T>(query, customPropertyResolver, additionalFiller);
            }
        }

        public static IList<T> ExecuteColumn<T>(string queryFormat, params object[] agrs)
        {
            using (var link = CreateLink())
            {
                return link.ExecuteColumnScalars<T>(queryFormat, agrs);
            }
        }

        /// <summary>
        /// defaultValue is forwarded to ExecuteColumnScalars; when omitted it is default(T).
        /// </summary>
        public static IList<T> ExecuteColumn<T>(IQuerySource query, T defaultValue = default(T))
        {
            using (var link = CreateLink())
            {
                return link.ExecuteColumnScalars(query, defaultValue);
            }
        }

        public static T ExecuteScalar<T>(string queryFormat, params object[] agrs)
        {
            using (var link = CreateLink())
            {
                return link.ExecuteScalar<T>(queryFormat, agrs);
            }
        }

        public static T ExecuteScalar<T>(IQuerySource query)
        {
            using (var link = CreateLink())
            {
                // Passes default(T) as the default argument, e.g. 0 for int and null for string.
                return link.ExecuteScalar<T>(query, default(T));
            }
        }

        public static T GetByKey<T>(object id)
            where T : class, new()
        {
            using (var link = CreateLink())
            {
                return link.GetByKey<T>(id);
            }
        }

        /// <summary>
        /// Runs without a transaction and returns the count that the link reports.
        /// </summary>
        public static int ExecuteNonQuery(IQuerySource query)
        {
            using (var link = s_linkProvider.CreateLink())
            {
                return link.ExecuteNonQuery(query);
            }
        }

        public static int ExecuteNonQuery(string queryFormat, params object[] agrs)
        {
            using (var link = s_linkProvider.CreateLink())
            {
                return link.ExecuteNonQuery(queryFormat, agrs);
            }
        }

        public static T InsertReturning<T>(T entity)
            where T : class
        {
            // Wraps the entity in a one-element array and returns the first item of the batch
            // result, or null when that list is empty.
            return InsertReturning(new[] { entity }).FirstOrDefault();
        }

        public static T InsertReturning<T>(T entity, IList<string> properties, bool excludeProperties = false)
            where T : class
        {
            return InsertReturning(new[] { entity }, properties, excludeProperties).FirstOrDefault();
        }

        public static IList<T> InsertReturning<T>(IEnumerable<T> entities)
            where T : class
        {
            // Passes null for the property list, with excludeProperties left at false.
            return InsertReturning(entities, null);
        }

        public static IList<T> InsertReturning<T>(IEnumerable<T> entities, IList<string> properties, bool excludeProperties = false)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                // The whole batch goes through one transaction; Commit follows only if
                // InsertReturning returns, and the returned list is the link's result for the
                // batch.
                var list = link.InsertReturning(entities, false, properties, excludeProperties);
                tx.Commit();
                return list;
            }
        }

        public static T UpdateReturning<T>(T entity, bool allowUnexpectedResult = true)
            where T : class
        {
            return UpdateReturning(new[] { entity }, allowUnexpectedResult).FirstOrDefault();
        }

        public static T UpdateReturning<T>(T entity, IList<string> properties, bool excludeProperties = false)
            where T : class
        {
            // This single-entity form with a property list always passes allowUnexpectedResult as
            // true.
            return UpdateReturning(new[] { entity }, true, properties, excludeProperties).FirstOrDefault();
        }

        public static IList<T> UpdateReturning<T>(IEnumerable<T> entities, bool allowUnexpectedResult = true)
            where T : class
        {
            return UpdateReturning(entities, allowUnexpectedResult, null);
        }

        public static IList<T> UpdateReturning<T>(IEnumerable<T> entities, bool allowUnexpectedResult, IList<string> properties, bool excludeProperties = false)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                var list = link.UpdateReturning(entities, allowUnexpectedResult, properties, excludeProperties);
                tx.Commit();
                return list;
            }
        }

        /// <summary>
        /// Defaults to DbUpsertMode.InsertOrUpdate with allowUnexpectedResult set to true; any
        /// other mode is passed to the link as given.
        /// </summary>
        public static T UpsertReturning<T>(T entity, DbUpsertMode mode = DbUpsertMode.InsertOrUpdate, bool allowUnexpectedResult = true)
            where T : class
        {
            return UpsertReturning(new[] { entity }, mode, allowUnexpectedResult).FirstOrDefault();
        }

        public static T UpsertReturning<T>(T entity, DbUpsertMode mode, bool allowUnexpectedResult, IList<string> properties, bool excludeProperties = false)
            where T : class
        {
            return UpsertReturning(new[] { entity }, mode, allowUnexpectedResult, properties, excludeProperties).FirstOrDefault();
        }

        public static IList<T> UpsertReturning<T>(IEnumerable<T> entities, DbUpsertMode mode = DbUpsertMode.InsertOrUpdate, bool allowUnexpectedResult = true)
            where T : class
        {
            return UpsertReturning(entities, mode, allowUnexpectedResult, null);
        }

        public static IList<T> UpsertReturning<T>(IEnumerable<T> entities, DbUpsertMode mode, bool allowUnexpectedResult, IList<string> properties, bool excludeProperties = false)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                var list = link.UpsertReturning(entities, mode, allowUnexpectedResult, properties, excludeProperties);
                tx.Commit();
                return list;
            }
        }

        public static int Delete<T>(T entity)
            where T : class
        {
            // Returns the affected count reported for the one-element batch.
            return Delete(new[] { entity });
        }

        public static int Delete<T>(IEnumerable<T> entities)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                int affected = link.Delete(entities);
                tx.Commit();
                return affected;
            }
        }

        /// <summary>
        /// Takes a single key value; the object[] overload below takes the values of one key as an
        /// array.
        /// </summary>
        public static int DeleteByKey<T>(object key)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                int affected = link.DeleteByKey<T>(key);
                tx.Commit();
                return affected;
            }
        }

        public static int DeleteByKey<T>(object[] key)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                int affected = link.DeleteByKey<T>(key);
                tx.Commit();
                return affected;
            }
        }

        /// <summary>
        /// Deletes the records for all keys in one transaction and returns the count the link
        /// reports.
        /// </summary>
        public static int DeleteManyByKey<T>(IEnumerable<object> recordsKeys)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                int affected = link.DeleteManyByKey<T>(recordsKeys);
                tx.Commit();
                return affected;
            }
        }

        /// <summary>
        /// Same, for keys given as arrays of values.
        /// </summary>
        public static int DeleteManyByKey<T>(IEnumerable<object[]> recordsKeys)
            where T : class
        {
            using (var link = s_linkProvider.CreateLink())
            using (var tx = link.Begin())
            {
                int affected = link.DeleteManyByKey<T>(recordsKeys);
                tx.Commit();
                return affected;
            }
        }
    }
}
