/*
 * Builds the SELECT list from expressions with optional aliases and writes them comma-separated,
 * with * in front when asked for or when nothing else was added.
 */
namespace ELMEVEX.Sql
{
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// The SELECT list.
    /// </summary>
    public class SqlClauseSelect
    {
        private readonly List<SqlExpressionWithAlias> m_items = new List<SqlExpressionWithAlias>();
        /// <summary>
        /// Set only by AddAll; nothing resets it.
        /// </summary>
        private bool m_all;

        public SqlExpressionWithAlias Add(SqlExpressionWithAlias item)
        {
            m_items.Add(item);
            return item;
        }

        public SqlExpressionWithAlias Add(SqlExpression expression, string alias = null) => Add(new SqlExpressionWithAlias(expression, alias));

        public SqlExpressionWithAlias Add(SqlTable table, string columnName, string alias = null) => Add(table.Column(columnName), alias);

        public SqlExpressionWithAlias AddLiteralExpression(string format, string alias, params object[] args)
            => Add(SqlExpression.LiteralExpression(format, args), alias);

        /// <summary>SELECT * (with the items added besides).</summary>
        public void AddAll()
        {
            m_all = true;
        }

        internal void Translate(SqlTranslator translator)
        {
            var first = true;
            // With no items the list falls back to *, so an empty clause still writes something;
            // after AddAll, * comes first and the items follow, e.g. *, item1, item2.
            if (m_all || m_items.Count == 0)
            {
                translator.Write("*");
                first = false;
            }
            foreach (var item in m_items)
            {
                // first keeps the comma off the front; it is already false when * was written.
                if (!first)
                    translator.Write(", ");
                item.Translate(translator);
                first = false;
            }
        }
    }
}
