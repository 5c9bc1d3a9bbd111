/*
 * Fluent helpers that turn an SQL expression into a search-filter rule, add it to the caller's
 * list and return the same expression for further use.
 */
using ELMEVEX.Sql;
using System.Collections.Generic;

namespace TalteZa.Data
{
    public static class SqlExtensions
    {
        public static SqlExpressionWithAlias AddToSearchFilter(this SqlExpressionWithAlias expression, IList<SqlSearchFilerRule> rules, string function = "Lower")
        {
            // The aliased form builds the rule from its inner Expression, so the alias plays no
            // part; function defaults to "Lower".
            var rule = SqlExpression.SearchFilterRule(function, expression.Expression);
            rules.Add(rule);
            return expression;
        }

        public static SqlExpression AddToSearchFilter(this SqlExpression expression, IList<SqlSearchFilerRule> rules, string function = "Lower")
        {
            var rule = SqlExpression.SearchFilterRule(function, expression);
            rules.Add(rule);
            return expression;
        }
    }
}
