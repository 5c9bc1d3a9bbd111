/*
 * Runs its query each time Read is called, on a new link from the provider that is disposed as
 * soon as the rows are read into memory.
 */
namespace ELMEVEX.Data.DB.SQLite
{
    using ELMEVEX.Sql;

    /// <summary>
    /// A query read when asked.
    /// </summary>
    public class SQLiteCursor : IDbCursor
    {
        private readonly IDbLinkProvider m_provider;
        private readonly IQuerySource m_query;

        public SQLiteCursor(IDbLinkProvider provider, IQuerySource query)
        {
            m_provider = provider;
            m_query = query;
        }

        public QueryResult Read()
        {
            using (var link = m_provider.CreateLink())
                return link.Execute(m_query);
        }

        /// <summary>
        /// There is nothing to release, because no link outlives Read.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
