namespace ELMEVEX.Data.DB.SQLite
{
    using System;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Data.Sqlite;

    /// <summary>
    /// Opens the connections of a <see cref="SQLiteLinkProvider"/>; a platform overrides <see cref="CreateConnection"/> to open them its own way.
    /// </summary>
    public class SQLiteLinkAdapter
    {
        /// <summary>
        /// Opens a Microsoft.Data.Sqlite connection; settings of the string that it does not know are left out.
        /// </summary>
        protected virtual DbConnection CreateConnection(string connectionString)
        {
            var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var builder = new SqliteConnectionStringBuilder();
            foreach (string key in given.Keys)
            {
                try
                {
                    builder[key] = given[key];
                }
                catch (ArgumentException)
                {
                }
                catch (FormatException)
                {
                }
            }
            var connection = new SqliteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        internal DbConnection Open(string connectionString)
        {
            var connection = CreateConnection(connectionString);
            if (connection.State != ConnectionState.Open)
                connection.Open();
            return connection;
        }
    }
}
