namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// An item of a SELECT list: an expression with the name of its result column.
    /// </summary>
    public class SqlExpressionWithAlias
    {
        public SqlExpressionWithAlias(SqlExpression expression, string alias = null)
        {
            Expression = expression;
            Alias = alias;
        }

        public SqlExpression Expression { get; }

        public string Alias { get; }

        internal void Translate(SqlTranslator translator)
        {
            Expression.Translate(translator);
            var alias = Alias ?? (Expression as SqlColumn)?.ColumnName;
            if (alias != null)
                translator.Write(" AS ").WriteName(alias);
        }
    }
}
