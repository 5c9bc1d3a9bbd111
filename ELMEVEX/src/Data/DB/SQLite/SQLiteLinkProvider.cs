namespace ELMEVEX.Data.DB.SQLite
{
    using System.Threading;

    /// <summary>
    /// Links to one SQLite database. While a link of this provider has a transaction open, the links created
    /// in the same flow of control share its connection and take part in its transaction.
    /// </summary>
    public class SQLiteLinkProvider : IDbLinkProvider
    {
        private readonly SQLiteLinkAdapter m_adapter;
        private readonly string m_connectionString;
        private readonly AsyncLocal<SQLiteLinkState> m_transactionState = new AsyncLocal<SQLiteLinkState>();

        public SQLiteLinkProvider(string connectionString)
            : this(new SQLiteLinkAdapter(), connectionString)
        {
        }

        public SQLiteLinkProvider(SQLiteLinkAdapter adapter, string connectionString)
        {
            m_adapter = adapter;
            m_connectionString = connectionString;
        }

        public IDbLink CreateLink()
        {
            var state = m_transactionState.Value;
            if (state != null && state.Transaction != null)
                return new SQLiteLink(state, false);
            return new SQLiteLink(new SQLiteLinkState(this, m_adapter.Open(m_connectionString)), true);
        }

        public IDbCursorManager CreateCursorManager() => new SQLiteCursorManager(this);

        internal void SetTransactionState(SQLiteLinkState state) => m_transactionState.Value = state;
    }
}
