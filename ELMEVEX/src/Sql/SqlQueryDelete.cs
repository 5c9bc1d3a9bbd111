/*
 * Builds a DELETE statement for one table; translation writes the bare table name and then the
 * WHERE conditions with column qualification turned off.
 */
namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// DELETE query on one table.
    /// </summary>
    public class SqlQueryDelete : IQuerySource
    {
        public SqlQueryDelete(string table, string alias = null)
        {
            From = new SqlTable(table, alias);
        }

        public SqlTable From { get; }

        public SqlClauseConditionals Where { get; } = new SqlClauseConditionals();

        public void Translate(SqlTranslator translator)
        {
            // The caller's QualifyColumns value is saved and set back afterwards, so a shared
            // translator keeps its setting.
            var qualify = translator.QualifyColumns;
            translator.QualifyColumns = false;
            translator.Write("DELETE FROM ").Write(From.Table);
            Where.Translate(translator, " WHERE ");
            translator.QualifyColumns = qualify;
        }
    }
}
