/*
 * Holds the clauses of a SELECT and writes them in SQL order: WITH, the select list, FROM, joins,
 * WHERE, ORDER BY and LIMIT. From and Join are built with this query, and AddTable gives a
 * generated alias to a table whose reference is already taken. Each clause writes into the same
 * translator, so the parameter numbers follow the clause order.
 */
namespace ELMEVEX.Sql
{
    using System.Collections.Generic;
    using System.Linq;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// SELECT query: WITH, SELECT list, FROM, JOINs, WHERE, ORDER BY and LIMIT.
    /// </summary>
    public class SqlQuerySelect : IQuerySource
    {
        private readonly List<SqlTable> m_tables = new List<SqlTable>();

        public SqlQuerySelect()
        {
            From = new SqlClauseFrom(this);
            Join = new SqlClauseJoin(this);
        }

        public SqlClauseWith With { get; } = new SqlClauseWith();

        public SqlClauseSelect Select { get; } = new SqlClauseSelect();

        public SqlClauseFrom From { get; }

        public SqlClauseJoin Join { get; }

        public SqlClauseConditionals Where { get; } = new SqlClauseConditionals();

        public SqlClauseOrderBy OrderBy { get; } = new SqlClauseOrderBy();

        public int? Limit { get; set; }

        internal List<SqlTable> FromTables { get; } = new List<SqlTable>();

        /// <summary>Registers a table of the query; a second table of the same name without an alias gets one.</summary>
        internal void AddTable(SqlTable table)
        {
            // The alias is made from the table name with dots replaced and the count before
            // adding. A second main.items added when two tables are registered becomes
            // main_items_2.
            if (string.IsNullOrEmpty(table.Alias) && m_tables.Any(t => t.Reference == table.Reference))
                table.Alias = table.Table.Replace('.', '_') + "_" + m_tables.Count;
            m_tables.Add(table);
        }

        public void Translate(SqlTranslator translator)
        {
            With.Translate(translator);
            translator.Write("SELECT ");
            Select.Translate(translator);
            // FROM is written only when FromTables has entries, so a SELECT of constants has no
            // FROM.
            if (FromTables.Count > 0)
            {
                translator.Write(" FROM ");
                From.Translate(translator);
            }
            Join.Translate(translator);
            Where.Translate(translator, " WHERE ");
            OrderBy.Translate(translator);
            if (Limit != null)
                translator.Write(" LIMIT ").WriteArgument(Limit.Value);
        }
    }
}
