/*
 * A derived class supplies only Count and the get-only indexer. Searches, copies and enumeration
 * read items one at a time through that indexer, so every call reads the source again. Each member
 * that would change the list throws NotSupportedException, whether reached through IList<T>,
 * ICollection<T> or IList.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// A read-only list over its two abstract members, <see cref="Count"/> and the indexer; the rest of the list runs over them.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public abstract class ListDataSource<T> : IList<T>, IList, IReadOnlyList<T>
    {
        #region IList<T> Members

        public abstract int Count { get; }

        public abstract T this[int index] { get; }

        /// <summary>
        /// The public indexer is get-only, so IList&lt;T&gt; needs this explicit one; reads pass
        /// through and writes throw.
        /// </summary>
        T IList<T>.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        public bool IsReadOnly => true;

        /// <summary>
        /// A linear scan with EqualityComparer&lt;T&gt;.Default that returns the first match; for
        /// items [a, b, a], IndexOf(a) returns 0.
        /// </summary>
        public int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            int count = Count;
            for (int i = 0; i < count; i++)
                if (comparer.Equals(this[i], item))
                    return i;
            return -1;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        /// <summary>
        /// There is no bounds check here, so a too-short array throws from the array write after
        /// the earlier items are already copied.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            int count = Count;
            for (int i = 0; i < count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is read again on each step, so a source that shrinks during enumeration ends
            // the loop early instead of indexing past its end.
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IList<T>.Insert(int index, T item) { throw new NotSupportedException(); }
        void IList<T>.RemoveAt(int index) { throw new NotSupportedException(); }
        void ICollection<T>.Add(T item) { throw new NotSupportedException(); }
        void ICollection<T>.Clear() { throw new NotSupportedException(); }
        bool ICollection<T>.Remove(T item) { throw new NotSupportedException(); }

        #endregion

        #region IList Members

        bool IList.IsFixedSize => true;
        bool ICollection.IsSynchronized => false;
        /// <summary>
        /// The list itself is the lock object, since it has no inner collection to offer.
        /// </summary>
        object ICollection.SyncRoot => this;

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Null matches only when T can hold null; for T = int, a null value returns -1 without
        /// scanning.
        /// </summary>
        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : (value == null && default(T) == null ? IndexOf(default(T)) : -1);
        bool IList.Contains(object value) => ((IList)this).IndexOf(value) >= 0;

        /// <summary>
        /// Array.SetValue boxes each item and throws when the array's element type cannot hold it.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            int count = Count;
            for (int i = 0; i < count; i++)
                array.SetValue(this[i], index + i);
        }

        int IList.Add(object value) { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
        void IList.Clear() { throw new NotSupportedException(); }

        #endregion
    }
}
