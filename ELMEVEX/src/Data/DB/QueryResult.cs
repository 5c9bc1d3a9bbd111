/*
 * Holds the rows of one executed query in memory and turns them into objects on request.
 */
namespace ELMEVEX.Data.DB
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The rows a query returned.
    /// </summary>
    public class QueryResult : IEnumerable<QueryResultRow>
    {
        /// <summary>
        /// The list that was passed in is kept by reference, not copied.
        /// </summary>
        private readonly List<QueryResultRow> m_rows;

        internal QueryResult(List<QueryResultRow> rows)
        {
            m_rows = rows;
        }

        public int Count => m_rows.Count;

        public QueryResultRow this[int index] => m_rows[index];

        /// <summary>Makes an object of each row (see <see cref="QueryObjectResult{T}"/>).</summary>
        public QueryObjectResult<T> ToObjects<T>(QueryObjectResultPropertyResolver customPropertyResolver = null, QueryObjectResultItemFiller<T> additionalFiller = null)
        {
            // Each call maps every row anew, so two calls give separate objects; an empty result
            // gives an empty list.
            var result = new QueryObjectResult<T>();
            foreach (var row in m_rows)
                result.Add(QueryObjectMapper.Map(row, customPropertyResolver, additionalFiller));
            return result;
        }

        public IEnumerator<QueryResultRow> GetEnumerator() => m_rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
