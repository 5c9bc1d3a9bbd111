/*
 * Collects common table expressions and writes them as one WITH prefix, each as name(columns) AS
 * (query), ending with a space before the main query. Add returns a SqlTable named after the
 * entry, so the caller can use it as a table.
 */
namespace ELMEVEX.Sql
{
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// The WITH queries of a SELECT; each is used as a table.
    /// </summary>
    public class SqlClauseWith
    {
        private readonly List<(string name, string[] columns, SqlQuerySelect query)> m_items
            = new List<(string, string[], SqlQuerySelect)>();

        public SqlTable Add(string name, string[] columns, SqlQuerySelect query)
        {
            m_items.Add((name, columns, query));
            return new SqlTable(name);
        }

        /// <summary>
        /// Generated names count the entries so far: the first is with_0, the next with_1; a named
        /// entry also advances the count.
        /// </summary>
        public SqlTable Add(string[] columns, SqlQuerySelect query) => Add("with_" + m_items.Count, columns, query);

        internal void Translate(SqlTranslator translator)
        {
            if (m_items.Count == 0)
                return;
            translator.Write("WITH ");
            for (int i = 0; i < m_items.Count; i++)
            {
                var item = m_items[i];
                if (i > 0)
                    translator.Write(", ");
                translator.Write(item.name);
                // A null or empty column list leaves out the parentheses.
                if (item.columns != null && item.columns.Length > 0)
                    translator.Write("(").Write(string.Join(", ", item.columns)).Write(")");
                translator.Write(" AS (");
                // The inner query is written by the same translator, into the same output.
                item.query.Translate(translator);
                translator.Write(")");
            }
            translator.Write(" ");
        }
    }
}
