/*
 * Older grid view contract, hidden from editor member lists, built around int row handles: it maps
 * handles to rows, data-source items and indices, drives selection, and saves or restores layout
 * through a Stream or a string.
 */
using System.Collections;
using System.ComponentModel;
using System.IO;

namespace FenraNix.UI.Controls.Lists
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGridViewLegacy
    {
        bool EnableMasterViewMode { get; set; }
        object FocusedItem { get; set; }
        IList SelectedItems { get; set; }
        GridControlSelectMode SelectMode { get; set; }
        int SelectedRowsCount { get; }
        int FocusedRowHandle { get; set; }
        int RowCount { get; }

        int[] GetSelectedRowsHandles();
        void BeginSelection();
        void EndSelection();
        void SelectRow(int rowHandle);
        void UnselectRow(int rowHandle);
        void ClearSelection();
        void ClearSorting();
        /// <summary>
        /// IsValidRowHandle lets callers check a handle before passing it to GetRow, SelectRow or
        /// UnselectRow.
        /// </summary>
        bool IsValidRowHandle(int rowHandle);
        /// <summary>
        /// GetRowHandle is overloaded on object and int: an int argument picks the
        /// data-source-index overload, while an int boxed as object picks the item overload.
        /// </summary>
        int GetRowHandle(object dataSourceItem);
        int GetRowHandle(int dataSourceIndex);
        object GetRow(int rowHandle);

        void SaveLayoutToStream(Stream stream);
        string SaveLayoutToString();
        void RestoreLayoutFromStream(Stream stream);
        void RestoreLayoutFromString(string layout);
    }
}
