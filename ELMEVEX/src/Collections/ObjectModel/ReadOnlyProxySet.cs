/*
 * Exposes an ISet<T> through that interface while refusing every change to it. Count, Contains,
 * CopyTo, enumeration and the comparison queries (subset, superset, overlap, set equality) are
 * passed to the wrapped set. Every Add, Remove, Clear and in-place set operation is an explicit
 * interface member that throws NotSupportedException, so these are reachable only through ISet<T>
 * or ICollection<T>. Both views report IsReadOnly as true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ELMEVEX.Utils;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// Enables the read-only access to proxied collection.
    /// </summary>
    /// <typeparam name="T">The type of elements in collection.</typeparam>
    public sealed class ReadOnlyProxySet<T> : ISet<T>
    {
        #region Fields

        /// <summary>
        /// The wrapped set is held by reference, not copied, so changes made through it are seen
        /// here.
        /// </summary>
        private readonly ISet<T> m_collection;

        #endregion

        #region Constructors

        public ReadOnlyProxySet(ISet<T> collection)
        {
            Guard.ArgumentNotNull(collection, "collection");

            m_collection = collection;
        }

        #endregion

        #region Methods

        #region ISet<T> Members

        bool ICollection<T>.IsReadOnly
        { get { return true; } }

        public int Count
        { get { return m_collection.Count; } }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            return m_collection.Contains(item);
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException();
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_collection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// ISet&lt;T&gt; declares its own bool-returning Add beside the void
        /// ICollection&lt;T&gt;.Add, so both need an implementation, and both throw.
        /// </summary>
        bool ISet<T>.Add(T item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The argument is passed through as given, so how duplicates or a null `other` are handled
        /// is up to the wrapped set.
        /// </summary>
        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return m_collection.IsProperSubsetOf(other);
        }

        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return m_collection.IsProperSupersetOf(other);
        }

        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return m_collection.IsSubsetOf(other);
        }

        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return m_collection.IsSupersetOf(other);
        }

        public bool Overlaps(IEnumerable<T> other)
        {
            return m_collection.Overlaps(other);
        }

        public bool SetEquals(IEnumerable<T> other)
        {
            return m_collection.SetEquals(other);
        }

        /// <summary>
        /// Each in-place operation throws before looking at `other`, even when it is empty and the
        /// operation would change nothing.
        /// </summary>
        void ISet<T>.ExceptWith(IEnumerable<T> other)
        {
            throw new NotSupportedException();
        }

        void ISet<T>.IntersectWith(IEnumerable<T> other)
        {
            throw new NotSupportedException();
        }

        void ISet<T>.SymmetricExceptWith(IEnumerable<T> other)
        {
            throw new NotSupportedException();
        }

        void ISet<T>.UnionWith(IEnumerable<T> other)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<T> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_collection.GetEnumerator();
        }

        #endregion

        #endregion
    }
}
