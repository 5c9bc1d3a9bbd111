using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ELMEVEX.Collections.ObjectModel
{
    /// <summary>
    /// A read-only list whose items are loaded on first use, a window of <see cref="LoadWindowSize"/> items at a time, into
    /// <see cref="_list"/> (its length is the count of the list). A derived class overrides <see cref="LoadCore"/> or
    /// <see cref="LoadCoreAsync"/>: the first call creates the array, each call fills the items of its window; a source
    /// that does not know its count grows the array by the window (and is then read to its end by <see cref="Count"/>).
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public abstract class LazyList<T> : IList<T>, IList, IReadOnlyList<T>
    {
        #region Fields

        private readonly object m_syncRoot = new object();
        private readonly HashSet<int> m_loadedWindows = new HashSet<int>();
        private int m_loadWindowSize;

        /// <summary>
        /// The items (null until the first load); its length is the count of the list.
        /// </summary>
        protected T[] _list;

        #endregion

        #region Constructors

        protected LazyList()
            : this(100)
        {
        }

        /// <param name="loadWindowSize">How many items one load is asked for.</param>
        protected LazyList(int loadWindowSize)
        {
            LoadWindowSize = loadWindowSize;
        }

        #endregion

        #region Loading

        /// <summary>
        /// How many items one load is asked for.
        /// </summary>
        public int LoadWindowSize
        {
            get { return m_loadWindowSize; }
            protected set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                m_loadWindowSize = value;
            }
        }

        /// <summary>
        /// Loads the items from <paramref name="index"/> to <paramref name="index"/> + <paramref name="count"/> (as far as the list
        /// goes) into <paramref name="collection"/>, creating it (as long as the list) when it is null; returns how many items it loaded.
        /// The default runs <see cref="LoadCoreAsync"/>.
        /// </summary>
        protected virtual int LoadCore(ref T[] collection, int index, int count)
        {
            _list = collection;
            int result = Task.Run(() => LoadCoreAsync(index, count)).GetAwaiter().GetResult();
            collection = _list;
            return result;
        }

        /// <summary>
        /// The asynchronous form of <see cref="LoadCore"/>, working on <see cref="_list"/>. The default runs <see cref="LoadCore"/>.
        /// </summary>
        protected virtual Task<int> LoadCoreAsync(int index, int count)
        {
            var collection = _list;
            int result = LoadCore(ref collection, index, count);
            _list = collection;
            return Task.FromResult(result);
        }

        /// <summary>
        /// Forgets the loaded items: the next use loads them again.
        /// </summary>
        public void Reset()
        {
            lock (m_syncRoot)
            {
                _list = null;
                m_loadedWindows.Clear();
            }
        }

        private void EnsureWindow(int window)
        {
            lock (m_syncRoot)
            {
                if (!m_loadedWindows.Add(window))
                    return;

                var collection = _list;
                LoadCore(ref collection, window * LoadWindowSize, LoadWindowSize);
                _list = collection;
            }
        }

        private void EnsureAll()
        {
            int count = Count;
            for (int window = 1; window * LoadWindowSize < count; window++)
                EnsureWindow(window);
        }

        #endregion

        #region IList<T> Members

        public int Count
        {
            get
            {
                EnsureWindow(0);
                // A source that grows the array window by window: while a window filled it to its end, more may follow.
                for (int window = 0; _list != null && _list.Length == (window + 1) * LoadWindowSize; window++)
                    EnsureWindow(window + 1);
                return _list?.Length ?? 0;
            }
        }

        public bool IsReadOnly => true;

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                EnsureWindow(index / LoadWindowSize);
                return _list[index];
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(T item)
        {
            EnsureAll();
            return _list == null ? -1 : Array.IndexOf(_list, item);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            EnsureAll();
            _list?.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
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
            EnsureAll();
            _list?.CopyTo(array, index);
        }

        int IList.Add(object value) { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
        void IList.Clear() { throw new NotSupportedException(); }

        #endregion
    }
}
