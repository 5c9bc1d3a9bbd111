/*
 * Gives callers a sequence they can only enumerate. Enumeration is handed straight to the wrapped
 * IEnumerable<T> given at construction, which must not be null.
 */
using System.Collections;
using System.Collections.Generic;
using ELMEVEX.Utils;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// Enables the read-only access to proxied enumerable.
    /// </summary>
    /// <typeparam name="T">The type of elements in enumerator.</typeparam>
    public sealed class ReadOnlyProxyEnumerable<T> : IEnumerable<T>
    {
        #region Fields

        private readonly IEnumerable<T> m_enumerable;

        #endregion

        #region Constructors

        public ReadOnlyProxyEnumerable(IEnumerable<T> enumerable)
        {
            Guard.ArgumentNotNull(enumerable, "enumerable");

            m_enumerable = enumerable;
        }

        #endregion

        #region IEnumerable<T> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each call asks the wrapped sequence for a fresh enumerator, so later changes to that
            // sequence show up in later enumerations.
            return m_enumerable.GetEnumerator();
        }

        #endregion
    }
}
