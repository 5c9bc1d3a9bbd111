/*
 * Records JOIN entries of a SELECT as type, table and ON condition, and writes them in the order
 * added. Each Add method first registers the joined table with the owning query through AddTable,
 * then stores the entry.
 */
namespace ELMEVEX.Sql
{
    using System;
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// The JOINs of a SELECT query.
    /// </summary>
    public class SqlClauseJoin
    {
        private readonly SqlQuerySelect m_query;
        /// <summary>
        /// The list keeps insertion order, which is the order the joins are written.
        /// </summary>
        private readonly List<(SqlClauseJoinEntryType type, SqlTable table, SqlExpression condition)> m_entries
            = new List<(SqlClauseJoinEntryType, SqlTable, SqlExpression)>();

        internal SqlClauseJoin(SqlQuerySelect query)
        {
            m_query = query;
        }

        /// <summary>Joins a new table on its column (chosen by <paramref name="column"/>) equal to <paramref name="value"/>.</summary>
        public T AddOn<T>(SqlClauseJoinEntryType type, Func<T, SqlExpression> column, SqlExpression value) where T : SqlTable, new()
        {
            // The table is created before the selector runs, so column(table) picks a column of
            // this new table, which is then compared with value.
            var table = new T();
            m_query.AddTable(table);
            m_entries.Add((type, table, SqlExpression.AreEquals(column(table), value)));
            return table;
        }

        /// <summary>Joins the table of <paramref name="column"/> on that column equal to <paramref name="value"/>.</summary>
        public SqlTable AddOn(SqlClauseJoinEntryType type, SqlColumn column, SqlExpression value)
            => AddOnExpression(type, column.Table, SqlExpression.AreEquals(column, value));

        /// <summary>
        /// Builds the SqlTable from a name and an optional alias, then joins it like any other
        /// table.
        /// </summary>
        public SqlTable AddOnExpression(SqlClauseJoinEntryType type, string table, string alias, SqlExpression condition)
            => AddOnExpression(type, new SqlTable(table, alias), condition);

        public SqlTable AddOnExpression(SqlClauseJoinEntryType type, SqlTable table, SqlExpression condition)
        {
            m_query.AddTable(table);
            m_entries.Add((type, table, condition));
            return table;
        }

        internal void Translate(SqlTranslator translator)
        {
            foreach (var entry in m_entries)
            {
                // Every type but Inner, including the Left aliases, writes LEFT JOIN. The leading
                // space lets the joins follow the FROM list directly; the ON condition is written
                // without parentheses.
                translator.Write(entry.type == SqlClauseJoinEntryType.Inner ? " INNER JOIN " : " LEFT JOIN ");
                entry.table.TranslateSource(translator);
                translator.Write(" ON ").Write(entry.condition);
            }
        }
    }
}
