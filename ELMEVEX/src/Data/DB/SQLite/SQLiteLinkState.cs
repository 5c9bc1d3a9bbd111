namespace ELMEVEX.Data.DB.SQLite
{
    using System.Data.Common;

    /// <summary>
    /// The connection (and its open transaction) that one or more links use.
    /// </summary>
    internal class SQLiteLinkState
    {
        public SQLiteLinkState(SQLiteLinkProvider provider, DbConnection connection)
        {
            Provider = provider;
            Connection = connection;
        }

        public SQLiteLinkProvider Provider { get; }

        public DbConnection Connection { get; }

        public DbTransaction Transaction { get; set; }
    }
}
