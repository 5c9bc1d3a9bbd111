/*
 * Wraps a ListaDanychDTO as a fixed, read-only list of rows whose grid columns are built at
 * runtime. The constructor copies all rows into one array, adding a row of column names at the
 * front when the header flag is set. Indexing, lookups, enumeration and Count all work on that
 * array. Members of the IList and ICollection interfaces that would change the list throw
 * NotSupportedException. CreateItemDescriptor makes one property per visible column that reads
 * that column's value from a row, and GetById finds a row through the key column.
 */
using Vendo.API.DTO.Interfejsy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;

namespace Allaren.UI.ViewProcedure
{
    public class VIewProcedureListDataSource : IList<ListaDanychWierszDTO>, System.Collections.IList, IUICustomCollectionItemDescriptorProvider
    {
        readonly bool m_hasheader;
        readonly string m_keyColumn;
        readonly ListaDanychKolumnaDTO[] m_columns;
        readonly ListaDanychWierszDTO[] m_rows;

        /// <summary>
        /// Count includes the header row: 3 data rows with the header flag set give Count 4, and
        /// the header is at index 0.
        /// </summary>
        public int Count => m_rows.Length;

        public ListaDanychWierszDTO this[int index] => m_rows[index];

        /// <summary>
        /// Position in m_columns of the column whose ID equals KluczKolumnaID; it is recomputed on
        /// every access.
        /// </summary>
        public int IdColumnIndex => m_columns.IndexOf(x => x.ID == m_keyColumn);

        public VIewProcedureListDataSource(ListaDanychDTO data)
        {
            m_hasheader = data.NaglowekWidoczny;
            m_keyColumn = data.KluczKolumnaID;
            m_columns = data.Kolumny;
            var t = new List<ListaDanychWierszDTO>();
            if (m_hasheader)
            {
                // The header row fills only Wartosci, using each column's Nazwa, so its values
                // line up by index with the data rows' Wartosci.
                t.Add(new ListaDanychWierszDTO()
                {
                    Wartosci = m_columns.Select(x => x.Nazwa).ToArray()
                });
            }
            t.AddRange(data.Dane);
            m_rows = t.ToArray();
        }

        public ListaDanychWierszDTO GetById(string id)
        {
            int idColumnIndex = IdColumnIndex;
            // Uses string == (ordinal, case-sensitive) and also searches the header row.
            // FirstOrDefault returns null when no row matches.
            return m_rows.FirstOrDefault(y => y.Wartosci[idColumnIndex] == id);
        }

        public bool Contains(ListaDanychWierszDTO record)
        {
            return m_rows.Contains(record);
        }
        public int IndexOf(ListaDanychWierszDTO record)
        {
            return m_rows.IndexOf(record);
        }

        #region IList
        bool System.Collections.IList.IsReadOnly => true;
        bool System.Collections.Generic.ICollection<ListaDanychWierszDTO>.IsReadOnly => true;
        bool System.Collections.ICollection.IsSynchronized => false;
        object System.Collections.ICollection.SyncRoot => null;
        bool System.Collections.IList.IsFixedSize => true;
        object System.Collections.IList.this[int index]
        {
            get => this[index];
            // The list is fixed, so writes through either indexer throw.
            set => throw new NotSupportedException();
        }
        ListaDanychWierszDTO System.Collections.Generic.IList<ListaDanychWierszDTO>.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// The as cast turns any object that is not a row into null, which is then searched for as
        /// null.
        /// </summary>
        bool System.Collections.IList.Contains(object value) => Contains(value as ListaDanychWierszDTO);
        int System.Collections.IList.IndexOf(object value) => IndexOf(value as ListaDanychWierszDTO);

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Enumeration goes through RowEnumerator, which reads rows through the public indexer.
        /// </summary>
        public IEnumerator<ListaDanychWierszDTO> GetEnumerator() => new RowEnumerator(this);
        void System.Collections.ICollection.CopyTo(Array array, int index) => throw new NotSupportedException();
        void System.Collections.Generic.ICollection<ListaDanychWierszDTO>.CopyTo(ListaDanychWierszDTO[] array, int arrayIndex) => throw new NotSupportedException();
        void System.Collections.Generic.ICollection<ListaDanychWierszDTO>.Add(ListaDanychWierszDTO item) => throw new NotSupportedException();
        int System.Collections.IList.Add(object value) => throw new NotSupportedException();
        void System.Collections.IList.Insert(int index, object value) => throw new NotSupportedException();
        void System.Collections.Generic.IList<ListaDanychWierszDTO>.Insert(int index, ListaDanychWierszDTO item) => throw new NotSupportedException();
        void System.Collections.Generic.IList<ListaDanychWierszDTO>.RemoveAt(int index) => throw new NotSupportedException();
        void System.Collections.Generic.ICollection<ListaDanychWierszDTO>.Clear() => throw new NotSupportedException();
        bool System.Collections.Generic.ICollection<ListaDanychWierszDTO>.Remove(ListaDanychWierszDTO item) => throw new NotSupportedException();
        void System.Collections.IList.Remove(object value) => throw new NotSupportedException();
        void System.Collections.IList.RemoveAt(int index) => throw new NotSupportedException();
        void System.Collections.IList.Clear() => throw new NotSupportedException();
        #endregion

        #region IUICustomPropertyProvider
        public IUIModelDescriptor CreateItemDescriptor()
        {
            var t = new UIModelDescriptorBuilder(GetType());
            int layout = 0;
            for (int i = 0; i < m_columns.Length; i++)
            {
                // The loop variable is copied so each lambda captures its own column index;
                // capturing i would give every property the final value of i.
                var columnIndex = i;
                var columnDefinition = m_columns[columnIndex];
                // Hidden columns are skipped, but property names keep the original index while
                // layout counts only visible columns: with A visible, B hidden and C visible, the
                // properties are Column0 at layout 0 and Column2 at layout 1.
                if (columnDefinition.CzyWidoczna)
                {
                    // An empty Format returns the raw value; otherwise Format is placed inside a
                    // placeholder, so Format "N2" becomes string.Format("{0:N2}", value).
                    var p = CustomPropertyBuilder.Create<ListaDanychWierszDTO>(string.Format("Column{0}", columnIndex), ViewProcedureUIHelper.GetType(columnDefinition.Typ), columnDefinition.Nazwa, x => (string.IsNullOrEmpty(columnDefinition.Format) ? x.Wartosci[columnIndex] : string.Format("{0:" + columnDefinition.Format + "}", x.Wartosci[columnIndex])), null, new Attribute[] { new UILayoutAttribute(layout++), new UIListColumnAttribute() });
                    t.Members.Add(p);
                }
            }
            return t.Create();
        }
        #endregion

        /// <summary>
        /// Starts before the first row; MoveNext advances first and then checks Count. Reading
        /// Current before the first MoveNext, or after MoveNext returns false, indexes the array
        /// out of range and throws IndexOutOfRangeException.
        /// </summary>
        class RowEnumerator : IEnumerator<ListaDanychWierszDTO>
        {
            int m_index = -1;
            readonly VIewProcedureListDataSource m_source;
            object IEnumerator.Current => m_source[m_index];
            public ListaDanychWierszDTO Current => m_source[m_index];
            public RowEnumerator(VIewProcedureListDataSource source)
            { m_source = source; }
            public bool MoveNext()
            {
                m_index++;
                return m_index < m_source.Count;
            }
            public void Reset()
            {
                m_index = -1;
            }
            public void Dispose()
            { }
        }
    }
}
