/*
 * Read-only list that pulls pages on demand through the load delegate, maps each DTO and appends
 * it to an in-memory cache. The indexer and the enumerator load only as far as they need, while
 * Count may, and IndexOf, Contains and CopyTo do, load everything. The query object passed in is
 * mutated: it carries the page window and the cursor name between loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vendo.API.DTO;

namespace Allaren.API
{
    /// <summary>
    /// Lista tylko do odczytu wczytywana stronami z metody listy API. Liczbę wszystkich rekordów podaje kursor odpowiedzi;
    /// bez kursora lista kończy się na pierwszej niepełnej stronie.
    /// </summary>
    public class ApiPagedList<TModel, TDto, TQuery> : IList<TModel>, IList
        where TQuery : ListaZapytanieDTO
    {
        private readonly TQuery m_query;
        private readonly Func<TQuery, string, ListaDTO<TDto>> m_load;
        private readonly Func<TDto, TModel> m_map;
        private readonly int m_pageSize;
        private readonly List<TModel> m_items = new List<TModel>();
        private bool m_complete;
        private int? m_total;

        public ApiPagedList(TQuery query, Func<TQuery, string, ListaDTO<TDto>> load, Func<TDto, TModel> map, int pageSize)
        {
            m_query = query;
            m_load = load;
            m_map = map;
            m_pageSize = pageSize;
            // Asks the server for a cursor so a response can carry the total record count and the
            // cursor name.
            m_query.Cursor = true;
        }

        public int Count
        {
            get
            {
                // Without a known total, one page is loaded; if it brought no cursor and more may
                // remain, all pages are loaded to count them. Example: page size 50, cursor total
                // 120: one page, Count 120, the other 70 stay unloaded.
                if (m_total == null && !m_complete)
                    LoadPage();
                if (m_total == null)
                    LoadAll();
                return m_total ?? m_items.Count;
            }
        }

        public TModel this[int index]
        {
            get
            {
                // An index past the end once everything is loaded, or a negative one, makes the
                // List indexer throw ArgumentOutOfRangeException.
                while (index >= m_items.Count && !m_complete)
                    LoadPage();
                return m_items[index];
            }
            set => throw new NotSupportedException();
        }

        public void LoadAll()
        {
            while (!m_complete)
                LoadPage();
        }

        private void LoadPage()
        {
            // The window starts at the number of cached items, so each page continues where the
            // cache ends.
            m_query.Strona = new PorcjaListyDTO { Indeks = m_items.Count, LiczbaRekordow = m_pageSize };
            var page = m_load(m_query, Guid.NewGuid().ToString());
            // A null page or null Rekordy counts as an empty page, which ends the list.
            var records = page?.Rekordy ?? new TDto[0];
            foreach (var record in records)
                m_items.Add(m_map(record));
            if (page?.Cursor != null)
            {
                m_total = page.Cursor.LiczbaWszystkichRekordow;
                m_query.CursorNazwa = page.Cursor.Nazwa;
            }
            // Example, page size 50 and 120 records: pages of 50, 50 and 20; the short third page
            // ends it and the total becomes 120. With exactly 100 and no cursor, a third, empty
            // page is needed.
            m_complete = records.Length < m_pageSize || (m_total != null && m_items.Count >= m_total);
            // The total is reset to the real item count, replacing a server total that differs.
            if (m_complete)
                m_total = m_items.Count;
        }

        object IList.this[int index] { get => this[index]; set => throw new NotSupportedException(); }
        public bool IsReadOnly => true;
        bool IList.IsFixedSize => false;
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        public int IndexOf(TModel item) { LoadAll(); return m_items.IndexOf(item); }
        public bool Contains(TModel item) => IndexOf(item) >= 0;
        public void CopyTo(TModel[] array, int arrayIndex) { LoadAll(); m_items.CopyTo(array, arrayIndex); }
        void ICollection.CopyTo(Array array, int index) { LoadAll(); ((ICollection)m_items).CopyTo(array, index); }
        /// <summary>
        /// A value that is not TModel gives -1 without loading anything.
        /// </summary>
        int IList.IndexOf(object value) => value is TModel t ? IndexOf(t) : -1;
        bool IList.Contains(object value) => value is TModel t && Contains(t);

        public IEnumerator<TModel> GetEnumerator()
        {
            // The loop goes on while cached items remain or more may come, loading a page when it
            // reaches the end of the cache; there is no snapshot.
            for (int i = 0; i < m_items.Count || !m_complete; i++)
            {
                if (i >= m_items.Count)
                {
                    LoadPage();
                    if (i >= m_items.Count)
                        yield break;
                }
                yield return m_items[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(TModel item) => throw new NotSupportedException();
        public void Insert(int index, TModel item) => throw new NotSupportedException();
        public bool Remove(TModel item) => throw new NotSupportedException();
        public void RemoveAt(int index) => throw new NotSupportedException();
        public void Clear() => throw new NotSupportedException();
        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
    }
}
