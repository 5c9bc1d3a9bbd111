/*
 * Writes a table column as an expression, prefixed with the table's reference only when the
 * translator asks for qualified columns and a table is set.
 */
namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// A column of a table in a query.
    /// </summary>
    public class SqlColumn : SqlExpression
    {
        public SqlColumn(SqlTable table, string columnName)
        {
            Table = table;
            ColumnName = columnName;
        }

        public SqlTable Table { get; }

        public string ColumnName { get; }

        public override void Translate(SqlTranslator translator)
        {
            // A column without a table is written bare even when qualification is on.
            if (translator.QualifyColumns && Table != null)
                translator.Write(Table.Reference).Write(".");
            translator.WriteName(ColumnName);
        }
    }
}
