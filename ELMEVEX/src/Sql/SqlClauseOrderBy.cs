/*
 * Keeps ORDER BY entries in the order added and writes them comma-separated, each with an explicit
 * ASC or DESC.
 */
namespace ELMEVEX.Sql
{
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// The ORDER BY list.
    /// </summary>
    public class SqlClauseOrderBy
    {
        private readonly List<(SqlExpression expression, SqlClauseOrderByEntryType type)> m_items
            = new List<(SqlExpression, SqlClauseOrderByEntryType)>();

        public void Add(SqlExpression expression, SqlClauseOrderByEntryType type = SqlClauseOrderByEntryType.Asc)
            => m_items.Add((expression, type));

        internal void Translate(SqlTranslator translator)
        {
            // With no entries the ORDER BY keyword is left out too.
            if (m_items.Count == 0)
                return;
            translator.Write(" ORDER BY ");
            for (int i = 0; i < m_items.Count; i++)
            {
                if (i > 0)
                    translator.Write(", ");
                // Any type other than Desc, including Ascending, writes ASC.
                translator.Write(m_items[i].expression).Write(m_items[i].type == SqlClauseOrderByEntryType.Desc ? " DESC" : " ASC");
            }
        }
    }
}
