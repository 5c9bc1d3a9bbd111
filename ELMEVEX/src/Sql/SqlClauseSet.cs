/*
 * Collects column = value assignments of an UPDATE and writes them comma-separated in the order
 * added.
 */
namespace ELMEVEX.Sql
{
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// The SET list of an UPDATE query.
    /// </summary>
    public class SqlClauseSet
    {
        private readonly List<(string column, SqlExpression value)> m_items = new List<(string, SqlExpression)>();

        public void Add(string columnName, SqlExpression value) => m_items.Add((columnName, value));

        /// <summary>
        /// Only the column's name is kept, so the table of the SqlColumn is not written in SET.
        /// </summary>
        public void Add(SqlColumn column, SqlExpression value) => Add(column.ColumnName, value);

        internal void Translate(SqlTranslator translator)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                if (i > 0)
                    translator.Write(", ");
                // The column goes through WriteName while the value is written as an expression.
                translator.WriteName(m_items[i].column).Write(" = ").Write(m_items[i].value);
            }
        }
    }
}
