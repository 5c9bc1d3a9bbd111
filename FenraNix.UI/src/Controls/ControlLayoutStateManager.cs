/*
 * Turns control layout state into storable models and applies it back. CaptureLayout picks a form
 * by control type. A grid becomes a ListLayoutModel built from its columns, conditional formats
 * and panel flags. A split control becomes a SplitterLayoutModel. Any other layout-aware control
 * returns its own Layout object. ApplyLayout restores splitters and IControlWithLayoutState
 * controls directly, while grids go through ApplyGridLayout, which needs a DataSourceAdapter to
 * turn stored column names back into descriptors. GetDefaultGridLayout supplies a starting grid
 * layout. Capture and apply mirror each other: spans are stored zero-based, and the blank default
 * column added to an otherwise empty grid is dropped again on capture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Components.States;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Controls.Lists;
using FenraNix.Utils;

namespace FenraNix.UI.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ControlLayoutStateManager
    {
        public static object CaptureLayout(object control)
        {
            // The order of the cases matters: a grid that also implements IControlWithLayoutState
            // is captured as a grid model. The splitter position is truncated to int. Controls of
            // unknown kinds yield null.
            return control switch
            {
                IGridControl grid => CaptureGridLayout(grid),
                ISplitLayoutControl splitter => new SplitterLayoutModel { Collapsed = splitter.IsCollapsed, Position = (int)splitter.SplitterPosition },
                IControlWithLayoutState controlWithLayout => controlWithLayout.Layout,
                _ => null
            };
        }
        public static void ApplyLayout(object control, object layoutState)
        {
            // A state of the wrong type for a splitter is ignored without error, and controls that
            // match neither branch are left unchanged.
            if (control is ISplitLayoutControl splitter)
            {
                if (layoutState is SplitterLayoutModel model)
                {
                    // A saved collapsed state is applied only when the splitter allows collapsing,
                    // so a non-collapsible splitter is never forced closed.
                    splitter.IsCollapsed = splitter.AllowCollapse && model.Collapsed;
                    splitter.SplitterPosition = model.Position;
                }
            }
            else if (control is IControlWithLayoutState controlWithLayout)
                controlWithLayout.Layout = layoutState;
        }

        #region Helpers

        internal static ListLayoutModel GetDefaultGridLayout(IGridControl list, DataSourceContext dataSourceContext, IPropertyDescriptor property)
        {
            return GetDefaultGridLayout(list.VisualController.Platform, dataSourceContext, list: list, property: property);
        }
        /// <summary>
        /// The data source's own default layout wins; the platform's ListLayoutResolver, working
        /// from the root columns, is used only when that gives nothing usable.
        /// </summary>
        internal static ListLayoutModel GetDefaultGridLayout(UIPlatform platform, DataSourceContext dataSourceContext, IGridControl list = null, IPropertyDescriptor property = null)
        {
            ListLayoutModel layout = null;

            // DataSource with default layout
            if (dataSourceContext.DataSource is IDataSourceWithDefaultLayout dataSourceWithDefaultLayout)
            {
                var data = dataSourceWithDefaultLayout.GetDefaultLayout();
                // Data that is not already a ListLayoutModel is treated as an older state format;
                // when no grid was passed in, one is created here only to reach its converter.
                if (data != null && !(data is ListLayoutModel))
                    list ??= platform.ControlFactory.CreateGridControl();
                // The converter runs whenever the grid offers one, even if the data is already a
                // ListLayoutModel.
                if (data != null && list is IControlWithOldLayoutStateConverter converter)
                    data = converter.ConvertToNewLayoutState(data);

                // If the conversion yields something other than a ListLayoutModel, layout stays
                // null and the platform fallback below is used.
                layout = data as ListLayoutModel;
            }

            // Platform layout
            layout ??= platform.ListLayoutResolver.GetListLayout(dataSourceContext.ColumnResolver.RootColumns);
            // FindVisible is always overwritten from the property's UIListAttribute.ShowFind, so a
            // null property or a missing attribute gives false even if the data source layout said
            // otherwise.
            layout.FindVisible = property?.GetAttribute<UIListAttribute>()?.ShowFind == true;
            return layout;
        }
        /// <summary>
        /// Builds a ListLayoutModel from the grid's current columns in visible order. If the grid's
        /// DataSource is not a DataSourceAdapter, every column is skipped and only the panel flags
        /// are stored.
        /// </summary>
        internal static ListLayoutModel CaptureGridLayout(IGridControl list)
        {
            var dataSource = list.DataSource as DataSourceAdapter;

            var result = new ListLayoutModel();

            // Held for the reference comparison further down, which spots the data source's
            // default column among the grid's columns.
            var defaultColumn = dataSource?.Context.ColumnResolver.GetDefaultColumn().Descriptor;
            ListLayoutColumnModel defaultColumnModel = null;

            foreach (var column in list.Columns.OrderBy(x => x.VisibleIndex))
            {
                var cd = column.ColumnDescriptor;
                if (cd == null)
                    continue;

                // Columns that have no matching column in the adapter are left out of the saved
                // layout.
                var dsColumn = dataSource?.Columns[cd.Name];
                if (dsColumn == null)
                    continue;

                // Caption is stored only when it differs from the data source display name, or for
                // expression columns, so unchanged captions follow the display name on apply.
                // Negative group and sort indexes become null. GroupInterval and SortDescending
                // are kept only for grouped or sorted columns.
                var columnModel = new ListLayoutColumnModel
                {
                    Name = cd.Name,
                    Expression = (cd as ExpressionColumnDescriptor)?.Expression,
                    Caption = dsColumn.Info.DisplayName != column.Caption || cd is ExpressionColumnDescriptor
                        ? column.Caption
                        : null,
                    ValueFormat = dsColumn.ValueFormat,

                    Hidden = !column.Visible || column.VisibleIndex < 0,
                    GroupIndex = column.GroupIndex < 0 ? default(int?) : column.GroupIndex,
                    GroupInterval = column.GroupIndex >= 0 && !string.IsNullOrEmpty(column.GroupInterval) ? column.GroupInterval : null,
                    SortIndex = column.SortIndex < 0 ? default(int?) : column.SortIndex,
                    SortDescending = (column.GroupIndex >= 0 || column.SortIndex >= 0) && column.SortDescending,
                    Fixed = column.Fixed,
                    AutoSize = column.AutoSize,
                    Width = column.Width,
                };

                // Spans are stored zero-based: a column spanning 1 row is saved with
                // LayoutRowSpan0 = 0, and ApplyGridLayout adds the 1 back.
                if (column is IGridControlColumnWithLayout columnWithLayout && columnWithLayout.LayoutRow >= 0 && columnWithLayout.LayoutColumn >= 0)
                {
                    columnModel.LayoutRow = columnWithLayout.LayoutRow;
                    columnModel.LayoutRowSpan0 = columnWithLayout.LayoutRowSpan - 1;
                    columnModel.LayoutColumn = columnWithLayout.LayoutColumn;
                    columnModel.LayoutColumnSpan0 = columnWithLayout.LayoutColumnSpan - 1;
                }

                if (column is IGridControlColumnWithSummaries summariesColumn)
                {
                    // Distinct drops repeated summary types, so a column with two identical
                    // summaries is saved with one.
                    columnModel.Summaries.AddRange(summariesColumn.Summaries.Distinct().Select(x => new ListLayoutColumnSummaryModel { Type = x }));
                    columnModel.GroupSummaries.AddRange(summariesColumn.GroupSummaries.Distinct().Select(x => new ListLayoutColumnSummaryModel { Type = x }));
                }

                result.Columns.Add(columnModel);

                if (ReferenceEquals(cd, defaultColumn))
                    defaultColumnModel = columnModel;
            }

            // When every saved column is hidden or grouped except the default column, that column
            // is the placeholder ApplyGridLayout adds, so it is removed. Example: A hidden, B
            // grouped, D (default) visible gives D removed. A grid showing only the default column
            // loses it too, and apply re-adds it as the blank placeholder.
            if (defaultColumnModel != null && result.Columns.All(x => x.Hidden || x.GroupIndex >= 0 || ReferenceEquals(x, defaultColumnModel)))
                result.Columns.Remove(defaultColumnModel);

            // The null-conditional comparison is false when dataSource is null, so the loop never
            // runs without an adapter.
            if (dataSource?.RawFormatters.Count > 0)
            {
                foreach (var format in dataSource.RawFormatters)
                {
                    ListLayoutFormatModel formatModel;
                    // Colors and fonts are stored as strings and only when not default. Column
                    // name and alignment exist only on UICellFormat, so other formats save them as
                    // null.
                    result.Formats.Add(formatModel = new ListLayoutFormatModel
                    {
                        ColumnName = (format as UICellFormat)?.ColumnName,
                        Condition = format.ConditionExpression,
                        Color = format.Color.IsDefault ? null : format.Color.ToString(),
                        BackgroundColor = format.BackgroundColor.IsDefault ? null : format.BackgroundColor.ToString(),
                        Alignment = (format as UICellFormat)?.Alignment,
                        Font = format.Font.IsDefault ? null : format.Font.ToString()
                    });
                }
            }

            result.FindVisible = list.FindPanelVisible;
            result.GroupByVisible = list.GroupByVisible;
            result.GroupFooterVisible = list.GroupFooterVisible;
            result.FooterVisible = list.FooterVisible;
            result.AutoCollapseGroups = list.AutoCollapseGroups;
            result.FilterExpression = list.FilterExpression;
            return result;
        }
        /// <summary>
        /// Rebuilds the grid from scratch: existing columns are cleared first, then every
        /// resolvable saved column is recreated and configured.
        /// </summary>
        internal static void ApplyGridLayout(IGridControl list, ListLayoutModel layout, DataSourceAdapter adapter)
        {
            list.Columns.Clear();
            if (list is IGridControlWithCleanupLayout grid)
                grid.CleanupLayout();

            // Columns are created grouped first by GroupIndex, then sorted by SortIndex, then by
            // layout row and column; a null key sorts last through int.MaxValue. The index kept is
            // the saved list position and becomes VisibleIndex. Example: [A sort 0, B group 0]
            // creates B first with VisibleIndex 1, then A with VisibleIndex 0.
            foreach (var (columnModel, index) in layout.Columns
                .Select((x, i) => (Column: x, Index: i))
                .OrderBy(x => x.Column.GroupIndex >= 0 ? x.Column.GroupIndex.Value : int.MaxValue)
                .ThenBy(x => x.Column.SortIndex >= 0 ? x.Column.SortIndex.Value : int.MaxValue)
                .ThenBy(x => x.Column.LayoutRow ?? int.MaxValue)
                .ThenBy(x => x.Column.LayoutColumn ?? int.MaxValue))
            {
                var column = adapter.Context.ColumnResolver.GetColumn(columnModel.Name);
                // Saved columns whose name no longer resolves are skipped without error.
                if (column == null)
                    continue;

                var columnControl = list.CreateColumn(column.Descriptor);
                // An empty or null saved caption falls back to the current display name, matching
                // capture, which stores null for unchanged captions.
                columnControl.Caption = columnModel.Caption.NullIfEmpty() ?? column.DisplayName;
                columnControl.VisibleIndex = index;
                columnControl.Visible = !columnModel.Hidden;
                columnControl.Fixed = columnModel.Fixed;
                // Widths under 20, including an unset 0, are replaced by the descriptor's default
                // width.
                columnControl.Width = columnModel.Width < 20
                    ? ColumnDescriptorHelper.GetDefaultColumnWidth(column.Descriptor)
                    : columnModel.Width;
                columnControl.AutoSize = columnModel.AutoSize;

                // A null LayoutRow or LayoutColumn fails the comparison, so such a column gets no
                // cell placement.
                if (columnModel.LayoutRow >= 0 && columnModel.LayoutColumn >= 0 && columnControl is IGridControlColumnWithLayout columnControlWithLayout)
                {
                    columnControlWithLayout.LayoutRow = columnModel.LayoutRow.Value;
                    columnControlWithLayout.LayoutRowSpan = columnModel.LayoutRowSpan0 + 1;
                    columnControlWithLayout.LayoutColumn = columnModel.LayoutColumn.Value;
                    columnControlWithLayout.LayoutColumnSpan = columnModel.LayoutColumnSpan0 + 1;
                }

                list.Columns.Add(columnControl);

                if (columnModel.GroupIndex >= 0)
                {
                    columnControl.GroupIndex = columnModel.GroupIndex.Value;
                    if (!string.IsNullOrEmpty(columnModel.GroupInterval))
                        columnControl.GroupInterval = columnModel.GroupInterval;
                }
                if (columnModel.SortIndex >= 0)
                    columnControl.SortIndex = columnModel.SortIndex.Value;
                // SortDescending is applied only to grouped or sorted columns, the same rule
                // capture uses.
                if (columnModel.GroupIndex >= 0 || columnModel.SortIndex >= 0)
                    columnControl.SortDescending = columnModel.SortDescending;

                if (columnControl is IGridControlColumnWithSummaries summariesColumn)
                {
                    foreach (var summary in columnModel.GroupSummaries)
                    {
                        // A negative stored summary type is replaced by the default value of the
                        // summary type.
                        var summaryType = summary.Type < 0 ? default : summary.Type;
                        summariesColumn.AddGroupSummary(summaryType);
                    }
                    foreach (var summary in columnModel.Summaries)
                    {
                        var summaryType = summary.Type < 0 ? default : summary.Type;
                        summariesColumn.AddSummary(summaryType);
                    }
                }
            }

            // Also true for an empty layout. When nothing would be visible apart from groups, a
            // blank-captioned default column is added at index 0, provided the adapter has that
            // column. CaptureGridLayout removes it again.
            if (layout.Columns.All(x => x.Hidden || x.GroupIndex >= 0))
            {
                var defaultColumn = adapter.Context.ColumnResolver.GetDefaultColumn().Descriptor;
                if (adapter.Columns[defaultColumn] != null)
                {
                    var columnControl = list.CreateColumn(defaultColumn);
                    columnControl.Caption = " ";
                    columnControl.VisibleIndex = 0;
                    list.Columns.Add(columnControl);
                }
            }

            // Panel flags and the filter are set after all columns exist.
            list.FindPanelVisible = layout.FindVisible;
            list.GroupByVisible = layout.GroupByVisible;
            list.GroupFooterVisible = layout.GroupFooterVisible;
            list.FooterVisible = layout.FooterVisible;
            list.AutoCollapseGroups = layout.AutoCollapseGroups;
            list.FilterExpression = layout.FilterExpression;
        }

        #endregion
    }
}
