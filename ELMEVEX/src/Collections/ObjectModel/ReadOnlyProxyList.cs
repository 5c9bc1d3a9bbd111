/*
 * Exposes an IList<T> through both the generic and non-generic list interfaces while refusing
 * every change. Reads such as Count, the indexer, Contains, IndexOf, CopyTo and enumeration go to
 * the wrapped list, so changes made through it stay visible here. Add, Insert, Remove, RemoveAt,
 * Clear and the indexer setters are explicit interface members that throw NotSupportedException,
 * and both IsReadOnly properties return true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ELMEVEX.Utils;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// Enables the read-only access to proxied list.
    /// </summary>
    /// <typeparam name="T">The type of elements in list.</typeparam>
    [Serializable]
    public sealed class ReadOnlyProxyList<T> : IList<T>, IList
    {
        #region Fields

        private readonly IList<T> m_list;

        #endregion

        #region Constructors

        public ReadOnlyProxyList(IList<T> list)
        {
            Guard.ArgumentNotNull(list, "list");

            m_list = list;
        }

        #endregion

        #region IList Members

        bool IList.IsFixedSize
        {
            // Reports true when the wrapped list does not also implement the non-generic IList;
            // otherwise it returns that list's own answer.
            get { return !(m_list is IList) || ((IList)m_list).IsFixedSize; }
        }

        bool ICollection.IsSynchronized
        {
            // When the wrapped list is not an ICollection, IsSynchronized is false and SyncRoot
            // below is null.
            get { return m_list is ICollection && ((ICollection)m_list).IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return (m_list is ICollection) ? ((ICollection)m_list).SyncRoot : null; }
        }

        bool ICollection<T>.IsReadOnly
        { get { return true; } }

        bool IList.IsReadOnly
        { get { return true; } }

        public int Count
        { get { return m_list.Count; } }

        /// <summary>
        /// Only a getter here, so the class's own indexer cannot be assigned; the interface setters
        /// below throw instead.
        /// </summary>
        public T this[int index]
        { get { return m_list[index]; } }

        T IList<T>.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        object IList.this[int index]
        {
            get { return m_list[index]; }
            set { throw new NotSupportedException(); }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            return m_list.Contains(item);
        }

        bool IList.Contains(object value)
        {
            // The `is T` test is false for null and for objects of another type, so these return
            // false or -1 without asking the wrapped list.
            return (value is T) && (m_list.Contains((T)value));
        }

        public int IndexOf(T item)
        {
            return m_list.IndexOf(item);
        }

        int IList.IndexOf(object value)
        {
            return (value is T) ? m_list.IndexOf((T)value) : (-1);
        }

        void IList<T>.Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Copies one element at a time through Array.SetValue starting at index, so a
            // destination too short or of an incompatible element type throws partway through,
            // after earlier slots were written.
            for (int i = 0; i < this.Count; i++)
            {
                array.SetValue(this[i], index + i);
            }
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion
    }
}
