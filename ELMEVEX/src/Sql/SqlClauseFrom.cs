/*
 * Adds tables to the FROM list of the owning SqlQuerySelect and writes them comma-separated. Each
 * added table is registered with the query through AddTable and appended to its FromTables, which
 * Translate reads back.
 */
namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// The FROM list of a SELECT query.
    /// </summary>
    public class SqlClauseFrom
    {
        private readonly SqlQuerySelect m_query;

        internal SqlClauseFrom(SqlQuerySelect query)
        {
            m_query = query;
        }

        public T Add<T>() where T : SqlTable, new() => (T)Add(new T());

        public T Add<T>(string alias) where T : SqlTable, new()
        {
            var table = new T();
            table.Alias = alias;
            return (T)Add(table);
        }

        /// <summary>
        /// Both steps are needed: AddTable registers the table with the query, and FromTables
        /// decides what FROM writes.
        /// </summary>
        public SqlTable Add(SqlTable table)
        {
            m_query.AddTable(table);
            m_query.FromTables.Add(table);
            return table;
        }

        public SqlTable Add(string table, string alias = null) => Add(new SqlTable(table, alias));

        /// <summary>A column of the first table.</summary>
        public SqlColumn Column(string columnName) => m_query.FromTables[0].Column(columnName);

        /// <summary>
        /// No FROM keyword is written here; with no tables nothing is written.
        /// </summary>
        internal void Translate(SqlTranslator translator)
        {
            for (int i = 0; i < m_query.FromTables.Count; i++)
            {
                if (i > 0)
                    translator.Write(", ");
                m_query.FromTables[i].TranslateSource(translator);
            }
        }
    }
}
