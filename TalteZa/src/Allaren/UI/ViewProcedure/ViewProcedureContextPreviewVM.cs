/*
 * Read-only grid of key/value pairs taken from a KluczWartoscDTO array. Values builds Entry rows
 * the first time it is read, produces an empty list when the context is null, and caches the
 * result. The grid's focused row is stored in ValuesFocusedRow, and Enter opens that entry's key
 * and value in a TextBrowserVM dialog.
 */
using Vendo.API.DTO;
using Vendo.API.DTO.Interfejsy;
using Allaren.UI.ViewModels;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;

namespace Allaren.UI.ViewProcedure
{
    [UIController]
    class ViewProcedureContextPreviewVM
    {
        readonly KluczWartoscDTO[] m_context;
        [UILabel(Show = false)]
        [UIList(ViewType = UIListViewType.Grid, ReadOnly = true, Editable = false, ShowMenu = false, ShowFind = true, EnterCommand = nameof(Enter), FocusedRowProperty = nameof(ValuesFocusedRow))]
        public System.Collections.IList Values
        {
            get
            {
                // The list is built once; later reads return the cached list even if the context
                // array has changed since.
                if (_values == null)
                {
                    var t = new List<Entry>();
                    if (m_context != null)
                    { t.AddRange(m_context.Select(x => new Entry(x.Klucz, x.Wartosc))); }
                    _values = t;
                }
                return _values;
            }
        }
        System.Collections.IList _values;
        [UIBrowsable(false)]
        public Entry ValuesFocusedRow { get; set; }
        public ViewProcedureContextPreviewVM(KluczWartoscDTO[] context)
        {
            m_context = context;
        }
        public void Enter()
        {
            // Does nothing when no row is focused.
            if (ValuesFocusedRow == null)
                return;
            VendoUIManager.ShowDialog(new TextBrowserVM(ValuesFocusedRow.Key, ValuesFocusedRow.Value));
        }
        /// <summary>
        /// Immutable key/value row; the UIListColumn indexes put Key first and Value second.
        /// </summary>
        public class Entry
        {
            [UILayout(0, 0, ColumnSize = 1f)]
            [UIListColumn(0)]
            public string Key { get; }
            [UILayout(0, 1, ColumnSize = 3f)]
            [UIListColumn(1)]
            public string Value { get; }
            public Entry(string key, string value)
            {
                Key = key;
                Value = value;
            }
        }
    }
}
