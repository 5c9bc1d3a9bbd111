using System;
using System.ComponentModel;

namespace FenraNix.UI.Controls.Lists
{
    /// <summary>
    /// A grid column is sorted; Handled stops the grid's own sorting.
    /// </summary>
    public class GridColumnSortEventArgs : EventArgs
    {
        public IListColumn Column { get; }
        public ListSortDirection? Direction { get; }
        public bool Handled { get; set; }

        public GridColumnSortEventArgs(IListColumn column, ListSortDirection? direction)
        {
            Column = column;
            Direction = direction;
        }
    }
}
