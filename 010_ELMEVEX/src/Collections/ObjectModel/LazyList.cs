using System;
using System.Collections;
using System.Collections.Generic;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// A read-only list whose items are loaded on first use, a window at a time, by <see cref="LoadCore"/>:
    /// the indexer loads up to the item asked for, <see cref="Count"/> and the enumeration load all of them.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public abstract class LazyList<T> : IList<T>, IList, IReadOnlyList<T>
    {
        #region Fields

        private readonly object m_syncRoot = new object();
        private T[] m_collection;
        private int m_count;
        private bool m_completed;

        #endregion

        #region Constructors

        protected LazyList()
            : this(100)
        {
        }

        /// <param name="loadWindowSize">How many items one <see cref="LoadCore"/> call is asked for.</param>
        protected LazyList(int loadWindowSize)
        {
            if (loadWindowSize <= 0)
                throw new ArgumentOutOfRangeException(nameof(loadWindowSize));

            LoadWindowSize = loadWindowSize;
        }

        #endregion

        #region Loading

        /// <summary>
        /// How many items one <see cref="LoadCore"/> call is asked for.
        /// </summary>
        public int LoadWindowSize { get; }

        /// <summary>
        /// True when all the items are loaded.
        /// </summary>
        public bool IsLoaded => m_completed;

        /// <summary>
        /// Loads <paramref name="count"/> items into <paramref name="collection"/> from <paramref name="index"/> on (null on the first
        /// call: the method creates the array, and makes it larger when it needs) and returns how many new items it put there;
        /// fewer than <paramref name="count"/> (0 at the end) means there are no more.
        /// </summary>
        protected abstract int LoadCore(ref T[] collection, int index, int count);

        /// <summary>
        /// Forgets the loaded items: the next use loads them again.
        /// </summary>
        public void Reset()
        {
            lock (m_syncRoot)
            {
                m_collection = null;
                m_count = 0;
                m_completed = false;
            }
        }

        private bool LoadNext()
        {
            lock (m_syncRoot)
            {
                if (m_completed)
                    return false;

                var collection = m_collection;
                int added = LoadCore(ref collection, m_count, LoadWindowSize);
                m_collection = collection;
                if (added > 0)
                    m_count = Math.Min(m_count + added, m_collection?.Length ?? 0);
                if (added < LoadWindowSize)
                    m_completed = true;
                return added > 0;
            }
        }

        private void LoadAll()
        {
            while (LoadNext())
            {
            }
        }

        private bool EnsureLoaded(int index)
        {
            while (index >= m_count)
                if (!LoadNext())
                    return index < m_count;
            return true;
        }

        #endregion

        #region IList<T> Members

        public int Count
        {
            get
            {
                LoadAll();
                return m_count;
            }
        }

        public bool IsReadOnly => true;

        public T this[int index]
        {
            get
            {
                if (index < 0 || !EnsureLoaded(index))
                    throw new ArgumentOutOfRangeException(nameof(index));
                return m_collection[index];
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(T item)
        {
            LoadAll();
            return m_count == 0 ? -1 : Array.IndexOf(m_collection, item, 0, m_count);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            LoadAll();
            if (m_count > 0)
                Array.Copy(m_collection, 0, array, arrayIndex, m_count);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; EnsureLoaded(i); i++)
                yield return m_collection[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Insert(int index, T item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Add(T item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }

        #endregion

        #region IList Members

        bool IList.IsFixedSize => true;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => m_syncRoot;

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : (value == null && default(T) == null ? IndexOf(default(T)) : -1);
        bool IList.Contains(object value) => ((IList)this).IndexOf(value) >= 0;
        void ICollection.CopyTo(Array array, int index)
        {
            LoadAll();
            if (m_count > 0)
                Array.Copy(m_collection, 0, array, index, m_count);
        }

        int IList.Add(object value) { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
        void IList.Clear() { throw new NotSupportedException(); }

        #endregion
    }
}
