namespace ELMEVEX.Sql
{
    /// <summary>
    /// A boolean expression (WHERE, ON).
    /// </summary>
    public class SqlCondition : SqlLiteralExpression
    {
        public SqlCondition(string format, params object[] args)
            : base(format, args)
        {
        }
    }
}
