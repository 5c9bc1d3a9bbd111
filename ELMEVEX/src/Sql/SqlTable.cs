namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// A table (or a WITH query) in a query; subclasses name their columns with <see cref="Column"/>.
    /// </summary>
    public class SqlTable
    {
        public SqlTable(string table, string alias = null)
        {
            Table = table;
            Alias = alias;
        }

        /// <summary>The table name.</summary>
        public string Table { get; protected set; }

        public string Alias { get; set; }

        /// <summary>The name the query's columns use: the alias, else the table name.</summary>
        public string Reference => string.IsNullOrEmpty(Alias) ? Table : Alias;

        public SqlColumn Column(string columnName) => new SqlColumn(this, columnName);

        internal virtual void TranslateSource(SqlTranslator translator)
        {
            translator.Write(Table);
            if (!string.IsNullOrEmpty(Alias) && Alias != Table)
                translator.Write(" AS ").Write(Alias);
        }

        public override string ToString() => Table;
    }
}
