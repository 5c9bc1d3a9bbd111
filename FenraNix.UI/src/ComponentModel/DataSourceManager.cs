/*
 * Builds the DataSourceAdapter that a grid control shows and swaps it into the grid.
 * RefreshDataSourceAdapter compares the bound source and the layout with the adapter already in
 * the grid. It then unbinds the grid, keeps the adapter, or builds a replacement through
 * CreateAdapter. CreateAdapter adds the layout's columns or, when none are added, a default
 * column.
 */
using System;
using FenraNix.UI.Components.States;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>
    /// Gives grid controls their data: a DataSourceAdapter over the bound collection, with the columns of the list layout.
    /// </summary>
    public class DataSourceManager
    {
        public UIPlatform Platform { get; }

        public DataSourceManager(UIPlatform platform)
        {
            Platform = platform ?? throw new ArgumentNullException(nameof(platform));
        }

        /// <summary>
        /// Puts the source into the grid (a new adapter when the source or the layout changed); returns whether the grid changed.
        /// </summary>
        internal bool RefreshDataSourceAdapter(object model, IGridControl control, object source, ListLayoutModel layout, bool layoutChanged, ISectionController section, IPropertyDescriptor sourceMember, Action onBeforeUpdate)
        {
            var current = control.DataSource as DataSourceAdapter;
            // A null source unbinds the grid and disposes the old adapter; a grid that is already
            // empty reports no change.
            if (source == null)
            {
                if (control.DataSource == null)
                    return false;

                onBeforeUpdate?.Invoke();
                control.DataSource = null;
                current?.Dispose();
                return true;
            }

            // Same source instance and unchanged layout: the adapter is kept and only its cache is
            // cleared, so the grid reports no change.
            if (current != null && ReferenceEquals(current.DataSource, source) && !layoutChanged)
            {
                current.ClearCache();
                return false;
            }

            var adapter = CreateAdapter(control, source, layout);
            adapter.Section = section;

            // The callback runs before the swap, and the old adapter is disposed only after the
            // grid holds the new one.
            onBeforeUpdate?.Invoke();
            control.DataSource = adapter;
            current?.Dispose();
            return true;
        }

        protected virtual DataSourceAdapter CreateAdapter(object owner, object source, ListLayoutModel layout)
        {
            var context = new DataSourceContext(owner, source, Platform);
            var builder = new DataSourceAdapterBuilder(context);

            // When no layout is passed, the platform resolves one from the root columns; the
            // result can still be null.
            layout ??= Platform.ListLayoutResolver.GetListLayout(context.ColumnResolver.RootColumns);
            if (layout != null)
            {
                foreach (var column in layout.Columns)
                    builder.TryAddColumn(column.Name);
            }

            // If the builder still has no columns after the layout step, the default column is
            // added when the resolver has one.
            if (builder.Columns.Count == 0 && context.ColumnResolver.GetDefaultColumn() is { } defaultColumn)
                builder.AddColumn(defaultColumn.Descriptor);

            return builder.Create();
        }
    }
}
