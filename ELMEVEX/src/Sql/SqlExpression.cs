/*
 * Builds SQL fragments as objects that hold a format string with {n} placeholders and its
 * arguments; no text exists until Translate passes them to a SqlTranslator, which fills each
 * placeholder in turn. Plain values are wrapped by Argument or From, so they end up as query
 * parameters rather than inline text. Composite conditions such as Not, Or, In and SearchFilter
 * take other expressions as arguments, so the final text comes from translating nested objects
 * recursively.
 */
namespace ELMEVEX.Sql
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// A part of an SQL query; the static members build the expressions and conditions the queries use.
    /// </summary>
    public abstract class SqlExpression
    {
        /// <summary>
        /// Each subclass writes its own SQL text into the translator; the values it holds reach the
        /// translator as parameters.
        /// </summary>
        public abstract void Translate(SqlTranslator translator);

        /// <summary>
        /// The parentheses keep the subtraction grouped when it is nested, so a - (b - c) keeps its
        /// meaning.
        /// </summary>
        public static SqlExpression operator -(SqlExpression left, SqlExpression right) => new SqlLiteralExpression("({0} - {1})", left, right);

        /// <summary>An expression as it is, any other value as a parameter.</summary>
        internal static SqlExpression From(object value) => value as SqlExpression ?? Argument(value);

        public SqlCondition AreEquals(object value) => AreEquals(this, From(value));

        public SqlCondition IsLess(object value) => IsLess(this, From(value));

        public SqlCondition IsLessOrEqual(object value) => new SqlCondition("{0} <= {1}", this, From(value));

        public SqlCondition IsGreaterOrEqual(object value) => new SqlCondition("{0} >= {1}", this, From(value));

        /// <summary>
        /// Each read builds a new object.
        /// </summary>
        public static SqlExpression Zero => new SqlLiteralExpression("0");

        /// <summary>
        /// The literal 1 matches every row; Join and SearchFilter return it when they have nothing
        /// to filter on.
        /// </summary>
        public static SqlCondition True => new SqlCondition("1");

        /// <summary>A value passed as a parameter.</summary>
        public static SqlExpression Argument(object value) => new SqlLiteralExpression("{0}", value);

        /// <summary>
        /// Placeholders are resolved by SqlTranslator.WriteFormat, and a literal brace must be
        /// doubled as {{ or }}.
        /// </summary>
        public static SqlExpression LiteralExpression(string format, params object[] args) => new SqlLiteralExpression(format, args);

        public static SqlCondition LiteralConditionExpression(string format, params object[] args) => new SqlCondition(format, args);

        /// <summary>The bit <paramref name="bit"/> of an integer flag (0 or 1).</summary>
        public static SqlExpression FlagBit(SqlExpression flag, int bit) => new SqlLiteralExpression("((({0}) >> {1}) & 1)", flag, bit);

        /// <summary>
        /// The bit is shifted down and masked: with flag 6 and bit 1, (6 &gt;&gt; 1) &amp; 1 = 1,
        /// so the condition holds; the int bit itself becomes a parameter.
        /// </summary>
        public static SqlCondition IsBitOn(SqlExpression flag, int bit) => new SqlCondition("((({0}) >> {1}) & 1) = 1", flag, bit);

        public static SqlCondition AreEquals(SqlExpression left, SqlExpression right) => new SqlCondition("{0} = {1}", left, right);

        public static SqlCondition AreNotEquals(SqlExpression left, SqlExpression right) => new SqlCondition("{0} <> {1}", left, right);

        public static SqlCondition IsLess(SqlExpression left, SqlExpression right) => new SqlCondition("{0} < {1}", left, right);

        public static SqlCondition IsGreater(SqlExpression left, SqlExpression right) => new SqlCondition("{0} > {1}", left, right);

        public static SqlCondition IsNull(SqlExpression expression) => new SqlCondition("{0} IS NULL", expression);

        internal static SqlCondition IsNotNull(SqlExpression expression) => new SqlCondition("{0} IS NOT NULL", expression);

        /// <summary>
        /// The parentheses make the NOT apply to the whole inner condition.
        /// </summary>
        public static SqlCondition Not(SqlExpression condition) => new SqlCondition("NOT ({0})", condition);

        /// <summary>
        /// With no conditions the result is True.
        /// </summary>
        public static SqlCondition Or(params SqlExpression[] conditions) => Join(" OR ", conditions);

        /// <summary>
        /// The cast selects the private non-generic overload instead of calling this method again.
        /// </summary>
        public static SqlCondition In(SqlExpression expression, params SqlExpression[] values) => In(expression, (IEnumerable)values);

        /// <summary>Expression IN (values); values that are not expressions go as parameters. An empty list matches nothing.</summary>
        public static SqlCondition In<T>(SqlExpression expression, IEnumerable<T> values) => In(expression, (IEnumerable)values);

        private static SqlCondition In(SqlExpression expression, IEnumerable values)
        {
            // The tested expression fills {0}, and the values fill {1} onward.
            var args = new List<object> { expression };
            // A null value goes through Argument with a null params array, which
            // SqlLiteralExpression turns into a single null argument and so into a parameter.
            args.AddRange(values.Cast<object>().Select(v => v is SqlExpression ? v : Argument(v)));
            // With no values the condition becomes 0, which matches no row.
            if (args.Count == 1)
                return new SqlCondition("0");
            // For three values the format is "{0} IN ({1}, {2}, {3})".
            var format = "{0} IN (" + string.Join(", ", Enumerable.Range(1, args.Count - 1).Select(i => "{" + i + "}")) + ")";
            return new SqlCondition(format, args.ToArray());
        }

        public static SqlSearchFilerRule SearchFilterRule(string function, SqlExpression expression) => new SqlSearchFilerRule(function, expression);

        /// <summary>
        /// Every word of <paramref name="searchFilter"/> has to be found (LIKE %word%) in at least one of the rules' expressions.
        /// </summary>
        public static SqlCondition SearchFilter(string searchFilter, IEnumerable<SqlSearchFilerRule> rules)
        {
            // A null filter counts as empty, and runs of spaces or tabs leave no empty words.
            var words = (searchFilter ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // The rules are read into a list once, because every word walks through all of them.
            var ruleList = rules.ToList();
            if (words.Length == 0 || ruleList.Count == 0)
                return True;
            var format = new StringBuilder();
            var args = new List<object>();
            foreach (var word in words)
            {
                if (format.Length > 0)
                    format.Append(" AND ");
                format.Append('(');
                for (int i = 0; i < ruleList.Count; i++)
                {
                    var rule = ruleList[i];
                    // For a Lower rule the word is lowercased with the invariant culture so it can
                    // match the lowered column text; any other function keeps the word's case.
                    var pattern = "%" + (IsLower(rule.Function) ? word.ToLowerInvariant() : word) + "%";
                    if (i > 0)
                        format.Append(" OR ");
                    // The indices come from args.Count before the two Adds, so the expression
                    // takes n and the pattern n + 1. For words "a b" with rules Lower(name) and
                    // code, the result is (Lower({0}) LIKE {1} OR {2} LIKE {3}) AND (Lower({4})
                    // LIKE {5} OR {6} LIKE {7}).
                    format.Append(string.IsNullOrEmpty(rule.Function) ? "{" + args.Count + "}" : rule.Function + "({" + args.Count + "})");
                    format.Append(" LIKE {" + (args.Count + 1) + "}");
                    args.Add(rule.Expression);
                    args.Add(Argument(pattern));
                }
                format.Append(')');
            }
            return new SqlCondition(format.ToString(), args.ToArray());
        }

        /// <summary>
        /// The comparison ignores case, so "lower" and "LOWER" also count as Lower.
        /// </summary>
        private static bool IsLower(string function) => string.Equals(function, "Lower", StringComparison.OrdinalIgnoreCase);

        private static SqlCondition Join(string separator, SqlExpression[] conditions)
        {
            if (conditions.Length == 0)
                return True;
            // Two conditions give "(({0}) OR ({1}))"; the inner parentheses keep each condition's
            // own operators grouped.
            var format = string.Join(separator, Enumerable.Range(0, conditions.Length).Select(i => "({" + i + "})"));
            return new SqlCondition("(" + format + ")", conditions);
        }
    }
}
