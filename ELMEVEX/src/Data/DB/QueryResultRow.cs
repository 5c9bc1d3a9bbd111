/*
 * Gives one row's values by position or by column name, and reads DBNull as null.
 */
namespace ELMEVEX.Data.DB
{
    using System;
    using System.Collections.Generic;
    using ELMEVEX.Sql.Translation.Rules.Value;

    /// <summary>
    /// One row of a query result; values are looked up by column name (case-insensitive).
    /// </summary>
    public class QueryResultRow
    {
        /// <summary>
        /// All the rows of one result share this name-to-index map; case-insensitivity comes from
        /// the comparer the link builds it with.
        /// </summary>
        private readonly IDictionary<string, int> m_columns;
        private readonly object[] m_values;

        internal QueryResultRow(IDictionary<string, int> columns, object[] values)
        {
            m_columns = columns;
            m_values = values;
        }

        public bool HasColumn(string name) => m_columns.ContainsKey(name);

        public object this[int index] => m_values[index] is DBNull ? null : m_values[index];

        /// <summary>
        /// An unknown name throws on the lookup, so callers check HasColumn first.
        /// </summary>
        public object this[string name] => this[m_columns[name]];

        public T GetValue<T>(string name) => (T)SqlValueRule.FromDbValue(this[name], typeof(T));

        internal object GetValue(int index, Type type) => SqlValueRule.FromDbValue(this[index], type);
    }
}
