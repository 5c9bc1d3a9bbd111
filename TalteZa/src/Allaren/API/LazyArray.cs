/*
 * Wraps a loader delegate as a read-only list: the first member that needs the items runs the
 * loader and caches its list, and every later read uses that list. Mutating members throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Allaren.API
{
    /// <summary>
    /// Lista tylko do odczytu, której elementy są wczytywane przy pierwszym dostępie.
    /// </summary>
    public class LazyArray<T> : IList<T>, IList
    {
        private readonly Func<IList<T>> m_load;
        private IList<T> m_items;

        public LazyArray(Func<IList<T>> load)
        {
            m_load = load;
        }

        /// <summary>
        /// The first access stores the loader's result. A null result is not kept, so the loader
        /// runs again on the next access.
        /// </summary>
        protected IList<T> Items => m_items ?? (m_items = m_load());

        public T this[int index] { get => Items[index]; set => throw new NotSupportedException(); }
        object IList.this[int index] { get => Items[index]; set => throw new NotSupportedException(); }
        public int Count => Items.Count;
        public bool IsReadOnly => true;
        bool IList.IsFixedSize => true;
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        /// <summary>
        /// Reads Items only to trigger the load ahead of use; the discard turns the getter call
        /// into a statement.
        /// </summary>
        public void LoadAll() => _ = Items;
        public int IndexOf(T item) => Items.IndexOf(item);
        public bool Contains(T item) => Items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// A value of another type returns -1 or false instead of throwing. Null also returns -1,
        /// because a null value never matches the pattern, even if the list holds a null.
        /// </summary>
        int IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        bool IList.Contains(object value) => value is T t && Contains(t);
        /// <summary>
        /// Copies item by item with SetValue, moving index forward once per item; a destination
        /// with an incompatible element type throws at the first item that does not fit.
        /// </summary>
        void ICollection.CopyTo(Array array, int index) { foreach (var item in Items) array.SetValue(item, index++); }

        public void Add(T item) => throw new NotSupportedException();
        public void Insert(int index, T item) => throw new NotSupportedException();
        public bool Remove(T item) => throw new NotSupportedException();
        public void RemoveAt(int index) => throw new NotSupportedException();
        public void Clear() => throw new NotSupportedException();
        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
    }
}
