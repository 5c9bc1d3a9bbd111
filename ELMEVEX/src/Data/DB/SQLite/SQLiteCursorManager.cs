namespace ELMEVEX.Data.DB.SQLite
{
    using ELMEVEX.Sql;

    /// <summary>
    /// Cursors that run their query on a link of the provider when read.
    /// </summary>
    public class SQLiteCursorManager : IDbCursorManager
    {
        private readonly IDbLinkProvider m_provider;

        public SQLiteCursorManager(IDbLinkProvider provider)
        {
            m_provider = provider;
        }

        public IDbCursor CreateCursor(IQuerySource query) => new SQLiteCursor(m_provider, query);
    }
}
