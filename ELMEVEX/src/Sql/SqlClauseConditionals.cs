/*
 * Collects conditions that are written joined by AND, each in parentheses, after a keyword the
 * caller passes. The Add helpers build each condition through SqlExpression factories and only
 * append, so conditions are written in the order they were added.
 */
namespace ELMEVEX.Sql
{
    using System;
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// A list of conditions that all have to hold (WHERE).
    /// </summary>
    public class SqlClauseConditionals
    {
        private readonly List<SqlExpression> m_conditions = new List<SqlExpression>();

        public int Count => m_conditions.Count;

        public void Add(SqlExpression condition) => m_conditions.Add(condition);

        public void AddEquals(SqlExpression left, SqlExpression right) => Add(SqlExpression.AreEquals(left, right));

        public void AddEquals(SqlExpression left, object value) => AddEquals(left, SqlExpression.From(value));

        public void AddEquals(SqlTable table, string columnName, SqlExpression value) => AddEquals(table.Column(columnName), value);

        public void AddNotEquals(SqlExpression left, SqlExpression right) => Add(SqlExpression.AreNotEquals(left, right));

        public void AddIsNull(SqlExpression expression) => Add(SqlExpression.IsNull(expression));

        public void AddIsNotNull(SqlExpression expression) => Add(SqlExpression.IsNotNull(expression));

        public void AddIn<T>(SqlTable table, string columnName, IEnumerable<T> values) => Add(SqlExpression.In(table.Column(columnName), values));

        /// <summary>The period [start column, end column] intersects [start, end]; an open end (NULL) reaches everything.</summary>
        public void AddIntervalIntersects(SqlExpression startColumn, SqlExpression endColumn, DateTime? start, DateTime? end)
        {
            // A row is kept when its start is NULL or not after the given end; e.g. end 31 Jan
            // keeps a row starting 10 Jan. A null end adds nothing, so that side stays open.
            if (end != null)
                Add(SqlExpression.Or(SqlExpression.IsNull(startColumn), new SqlCondition("{0} <= {1}", startColumn, SqlExpression.Argument(end))));
            // Likewise, the row's end must be NULL or not before the given start. Because <= and
            // >= are used, periods that only touch count as intersecting; with both arguments null
            // the list is unchanged.
            if (start != null)
                Add(SqlExpression.Or(SqlExpression.IsNull(endColumn), new SqlCondition("{0} >= {1}", endColumn, SqlExpression.Argument(start))));
        }

        internal void Translate(SqlTranslator translator, string keyword)
        {
            // With no conditions even the keyword is left out, so an empty list adds no clause.
            if (m_conditions.Count == 0)
                return;
            translator.Write(keyword);
            for (int i = 0; i < m_conditions.Count; i++)
            {
                if (i > 0)
                    translator.Write(" AND ");
                // The parentheses keep an OR inside one condition from binding across the AND;
                // e.g. a OR b and c give (a OR b) AND (c).
                translator.Write("(").Write(m_conditions[i]).Write(")");
            }
        }
    }
}
