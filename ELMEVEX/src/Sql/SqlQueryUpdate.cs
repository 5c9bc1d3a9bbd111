/*
 * Builds an UPDATE for one table; translation writes the bare table name, the SET clause and the
 * WHERE conditions with column qualification turned off, so the columns appear without their table
 * prefix.
 */
namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// UPDATE query on one table.
    /// </summary>
    public class SqlQueryUpdate : IQuerySource
    {
        public SqlQueryUpdate(string table, string alias = null)
        {
            Table = new SqlTable(table, alias);
        }

        public SqlTable Table { get; }

        public SqlClauseSet Set { get; } = new SqlClauseSet();

        public SqlClauseConditionals Where { get; } = new SqlClauseConditionals();

        public void Translate(SqlTranslator translator)
        {
            // The caller's QualifyColumns value is saved and set back after the statement, so a
            // shared translator keeps its setting.
            var qualify = translator.QualifyColumns;
            translator.QualifyColumns = false;
            translator.Write("UPDATE ").Write(Table.Table).Write(" SET ");
            Set.Translate(translator);
            Where.Translate(translator, " WHERE ");
            translator.QualifyColumns = qualify;
        }
    }
}
