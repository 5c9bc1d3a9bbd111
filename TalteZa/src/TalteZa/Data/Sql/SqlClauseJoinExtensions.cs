/*
 * Adds a join entry from a (table, condition) tuple and returns the same table instance. This lets
 * one expression both register the join and give back the joined table for later column
 * references.
 */
using ELMEVEX.Sql;

namespace TalteZa.Data.Sql
{
    public static class SqlClauseJoinExtensions
    {
        public static TTable Add<TTable>(this SqlClauseJoin join, SqlClauseJoinEntryType joinType, (TTable table, SqlCondition condition) joinTableAndCondition) where TTable : VendoTable, new()
        {
            join.AddOnExpression(joinType, joinTableAndCondition.table, joinTableAndCondition.condition);

            return joinTableAndCondition.table;
        }
    }
}
