/*
 * Collects the columns and formats for one data source and then builds a DataSourceAdapter from
 * them. Columns are resolved through the context's column resolver, either by name (TryAddColumn)
 * or by attaching a descriptor (AddColumn), and land in the shared Columns collection. AddFormat
 * keeps every format it is given and also folds cell formats into the matching column's
 * CellFormatter and row formats into a single row formatter. A cell format only reaches a column
 * that is already in Columns, so columns have to be added before their formats. Create hands all
 * collected state to the adapter and needs at least one column.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel
{
    public class DataSourceAdapterBuilder
    {
        private readonly List<UIElementFormat> _formats = new List<UIElementFormat>();
        private Action<UIRow> _rowFormatter;

        public DataSourceContext Context { get; }
        public DataSourceAdapterColumnCollection Columns { get; } = new();

        internal DataSourceAdapterBuilder(DataSourceContext context)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public DataSourceAdapter Create()
        {
            if (Columns.Count == 0)
                throw new Exception("Can not create adapter without columns.");

            return new DataSourceAdapter(Context, Columns, _rowFormatter, _formats);
        }

        /// <summary>
        /// Returns null when the resolver cannot find the name, instead of throwing; a found column
        /// that is already present is returned as is by the collection.
        /// </summary>
        public DataSourceAdapterColumnInfo TryAddColumn(string columnName)
        {
            var columnInfo = Context.ColumnResolver.GetColumn(columnName);
            if (columnInfo == null)
                return null;

            return AddColumnCore(columnInfo);
        }
        public DataSourceAdapterColumnInfo AddColumn(IColumnDescriptor column)
        {
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            // Attach throws ArgumentException when the name clashes with another column or cannot
            // be resolved.
            var columnInfo = Context.ColumnResolver.Attach(column);
            return AddColumnCore(columnInfo);
        }

        private DataSourceAdapterColumnInfo AddColumnCore(ColumnDescriptorInfo column)
        {
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            return Columns.Add(column);
        }
        internal void AddFormat(UIElementFormat format)
        {
            if (format == null)
                throw new ArgumentNullException(nameof(format));

            _formats.Add(format);

            if (format is UICellFormat cf)
            {
                var columnInfo = Columns[cf.ColumnName];
                // A cell format for a column that is not in Columns stays in _formats but applies
                // no formatter.
                if (columnInfo == null)
                    return;

                var formatter = cf.CreateFormatter();
                // The new formatter is combined in front, so the most recently added format runs
                // first and earlier formats run after it and can overwrite its settings.
                // CreateFormatter returns null when the format sets no style, and null plus a
                // delegate leaves the existing formatter unchanged.
                columnInfo.CellFormatter = formatter + columnInfo.CellFormatter;
            }
            else
            {
                var formatter = ((UIRowFormat)format).CreateFormatter();
                // Same ordering as for cells: the latest row format runs first.
                _rowFormatter = formatter + _rowFormatter;
            }
        }

        internal void AddValueFormat(IColumnDescriptor columnDescriptor, string captionFormat)
        {
            // The lookup matches by name and requires the same descriptor instance; otherwise the
            // call does nothing.
            var column = Columns[columnDescriptor];
            if (column == null)
                return;

            column.ValueFormat = captionFormat;
        }
    }
}
