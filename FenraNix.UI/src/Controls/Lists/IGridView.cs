/*
 * Grid view contract covering focus and selection, editability, columns and display settings, with
 * events for focus, selection, row entry, custom insert and delete, layout changes and column
 * sorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Lists
{
    public interface IGridView
    {
        event EventHandler FocusedRowChanged;
        event EventHandler SelectedRowsChanged;
        event EventHandler RowEnter;
        event EventHandler CustomRowInsert;
        event EventHandler CustomRowDelete;
        event EventHandler LayoutChanged;
        event EventHandler<GridColumnSortEventArgs> ColumnSort;

        bool Editable { get; set; }
        bool ReadOnly { get; set; }
        object FocusedRow { get; set; }
        /// <summary>
        /// SelectedRows is a non-generic IList, so its items are untyped objects, like FocusedRow.
        /// </summary>
        IList SelectedRows { get; set; }
        GridControlSelectMode SelectMode { get; set; }

        IList<IListColumn> Columns { get; }

        bool ShowColumns { get; set; }
        bool ColumnsAutoWidth { get; set; }
        int RowHeight { get; set; }
    }
}
