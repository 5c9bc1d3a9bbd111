/*
 * Grid control contract built on IListBaseControl, with select mode, sorting, grouping and footer
 * switches, row height, a filter expression, and events for column customization, custom insert
 * and delete, and column sorting.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Controls.Lists
{
    public interface IGridControl : IListBaseControl
    {
        event EventHandler CustomColumnsCustomization;
        event EventHandler CustomItemInsert;
        event EventHandler<UIItemEventArgs> CustomItemDelete;
        event EventHandler<GridColumnSortEventArgs> ColumnSort;

        GridControlSelectMode SelectMode { get; set; }
        /// <summary>
        /// Columns has only a getter; new columns are made by CreateColumn from an
        /// IColumnDescriptor.
        /// </summary>
        IList<IGridControlColumn> Columns { get; }

        bool AllowSorting { get; set; }
        bool GroupByVisible { get; set; }
        bool GroupFooterVisible { get; set; }
        bool FooterVisible { get; set; }
        bool AutoCollapseGroups { get; set; }

        int RowHeight { get; set; }
        string FilterExpression { get; set; }

        IGridControlColumn CreateColumn(IColumnDescriptor descriptor);
    }
}
