/*
 * Column settings for a grid: caption, visibility and order, grouping and group interval, sort
 * order and direction, fixing, auto size and width.
 */
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Controls.Lists
{
    public interface IGridControlColumn
    {
        /// <summary>
        /// ColumnDescriptor is the only member here without a setter.
        /// </summary>
        IColumnDescriptor ColumnDescriptor { get; }

        string Caption { get; set; }
        bool Visible { get; set; }
        int VisibleIndex { get; set; }
        int GroupIndex { get; set; }
        string GroupInterval { get; set; }
        int SortIndex { get; set; }
        bool SortDescending { get; set; }
        bool Fixed { get; set; }
        bool AutoSize { get; set; }
        int Width { get; set; }
    }
}
