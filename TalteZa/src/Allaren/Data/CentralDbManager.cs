using System.Reflection;
using Allaren.Framework;
using ELMEVEX.Data.DB;

namespace Allaren.Data
{
    /// <summary>
    /// The central database of the device (profiles, printers, settings shared by the profiles): its link provider, and its
    /// schema, brought up to date from the resources TalteZa.Resources.Sqls.CentralDb_v{n}.sql by PRAGMA user_version.
    /// </summary>
    public static class CentralDbManager
    {
        private const int MaxDatabaseVersion = 1;

        public static IDbLinkProvider LinkProvider { get; set; }

        public static void InitializeDatabase()
        {
            using (var link = CreateLink())
            {
                using (var tx = link.Begin())
                {
                    var dbVersion = link.ExecuteScalar<int>("PRAGMA user_version");

                    while (dbVersion < MaxDatabaseVersion)
                    {
                        var newVersion = ++dbVersion;
                        var sql = ResourceHelper.GetResourceString(typeof(CentralDbManager).GetTypeInfo().Assembly,
                            $"TalteZa.Resources.Sqls.CentralDb_v{newVersion}.sql");
                        link.ExecuteNonQuery(sql);
                        link.ExecuteNonQuery($"PRAGMA user_version={newVersion}");
                    }

                    tx.Commit();
                }
            }
        }

        public static IDbLink CreateLink()
        {
            return LinkProvider.CreateLink();
        }
    }
}
