using System;
using ELMEVEX.Sql;

namespace TalteZa.Data
{
    /// <summary>
    /// A table of the profile database in a query (the *Table classes beside the entities): its key column and the joins
    /// to the tables its columns point at.
    /// </summary>
    public class VendoTable : SqlTable
    {
        public VendoTable(string table, string alias = null)
            : base(table, alias)
        {
        }

        /// <summary>The table's key column.</summary>
        public SqlColumn ID => Column(GetIdColumnName());

        /// <summary>The name of the table's key column.</summary>
        public virtual string GetIdColumnName()
        {
            return "id";
        }

        /// <summary>
        /// A new table of type <typeparamref name="T"/> and the join condition: <paramref name="column"/> equals its key column,
        /// and <paramref name="additionalCondition"/> (when given) holds on it.
        /// </summary>
        public (T table, SqlCondition condition) CreateJoinData<T>(SqlExpression column, Func<T, SqlCondition> additionalCondition)
            where T : VendoTable, new()
        {
            var other = new T();
            var condition = SqlExpression.AreEquals(column, other.Column(other.GetIdColumnName()));
            if (additionalCondition != null)
                condition = new SqlCondition("{0} AND ({1})", condition, additionalCondition(other));
            return (other, condition);
        }
    }
}
