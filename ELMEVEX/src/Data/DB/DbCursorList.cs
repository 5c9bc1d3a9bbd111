namespace ELMEVEX.Data.DB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A list of objects read from a cursor the first time the list is used; read-only unless made for editing,
    /// when items can be added and removed in memory.
    /// </summary>
    public class DbCursorList<T> : IList<T>
    {
        private readonly IDbCursor m_cursor;
        private readonly bool m_selfManagement;
        private readonly bool m_forEditing;
        private List<T> m_items;

        /// <param name="selfManagement">The list disposes the cursor once the rows are read.</param>
        /// <param name="forEditing">Items can be added and removed.</param>
        public DbCursorList(IDbCursor cursor, bool selfManagement = false, bool forEditing = false)
        {
            m_cursor = cursor;
            m_selfManagement = selfManagement;
            m_forEditing = forEditing;
        }

        private List<T> Items
        {
            get
            {
                if (m_items == null)
                {
                    m_items = m_cursor.Read().ToObjects<T>();
                    if (m_selfManagement)
                        m_cursor.Dispose();
                }
                return m_items;
            }
        }

        public T this[int index] { get => Items[index]; set { Editable(); Items[index] = value; } }

        public int Count => Items.Count;

        public bool IsReadOnly => !m_forEditing;

        public bool Contains(T item) => Items.Contains(item);

        public int IndexOf(T item) => Items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(T item) { Editable(); Items.Add(item); }

        public void Insert(int index, T item) { Editable(); Items.Insert(index, item); }

        public bool Remove(T item) { Editable(); return Items.Remove(item); }

        public void RemoveAt(int index) { Editable(); Items.RemoveAt(index); }

        public void Clear() { Editable(); Items.Clear(); }

        private void Editable()
        {
            if (!m_forEditing)
                throw new NotSupportedException("The list is read-only.");
        }
    }
}
