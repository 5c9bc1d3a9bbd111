namespace ELMEVEX.Sql
{
    /// <summary>
    /// An expression the search filter looks in, with the function (Lower) applied to it.
    /// </summary>
    public class SqlSearchFilerRule
    {
        public SqlSearchFilerRule(string function, SqlExpression expression)
        {
            Function = function;
            Expression = expression;
        }

        public string Function { get; }

        public SqlExpression Expression { get; }
    }
}
