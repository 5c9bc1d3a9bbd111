/*
 * Wraps SQL functions as expressions; Replace emits REPLACE with its three arguments translated in
 * order.
 */
namespace ELMEVEX.Sql
{
    /// <summary>
    /// SQL functions.
    /// </summary>
    public static class SqlFunction
    {
        public static SqlExpression Replace(SqlExpression text, SqlExpression oldValue, SqlExpression newValue)
            => new SqlLiteralExpression("REPLACE({0}, {1}, {2})", text, oldValue, newValue);
    }
}
