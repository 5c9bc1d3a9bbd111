/*
 * Resolves column names for one data source context into ColumnDescriptorInfo objects and caches
 * the results. Root columns are built lazily from the descriptor provider for the data source and
 * filtered by each descriptor's CanUse. A name with a parent part (split at the last dot, or by
 * the source's ICustomColumnNaming) is resolved by first resolving the parent recursively and then
 * searching the nested columns of the parent's type, which are cached per parent name. Attach
 * registers descriptors supplied from outside, and expression columns go into the same name cache
 * so that later lookups by name find them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal class DataSourceColumnResolver
    {
        /// <summary>
        /// Nested column lists keyed by parent column name, filled on first request for each
        /// parent.
        /// </summary>
        private readonly Dictionary<string, IList<ColumnDescriptorInfo>> _nestedColumns = new();
        /// <summary>
        /// Name cache: every column found by GetColumn and every expression column registered by
        /// Attach. Failed lookups are not cached, so they are retried on each call.
        /// </summary>
        private readonly Dictionary<string, ColumnDescriptorInfo> _columns = new();

        private readonly ICustomColumnNaming _columnNaming;
        private readonly TypeColumnDescriptorProvider _columnDescriptorProvider;

        /// <summary>
        /// Null until RootColumns is first read; after that it is never rebuilt.
        /// </summary>
        private IList<ColumnDescriptorInfo> _rootColumnsDescriptor;

        private DataSourceContext Context { get; }
        public object DataSource => Context.DataSource;

        public IList<ColumnDescriptorInfo> RootColumns
        {
            get
            {
                if (_rootColumnsDescriptor == null)
                {
                    var info = _columnDescriptorProvider.CreateFromDataSource(DataSource);
                    var columns = info.Columns.Where(CanUseColumn).ToList();

                    _rootColumnsDescriptor = columns.AsReadOnly();
                }

                return _rootColumnsDescriptor;
            }
        }

        public DataSourceColumnResolver(DataSourceContext context, TypeColumnDescriptorProvider columnDescriptorProvider)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
            _columnDescriptorProvider = columnDescriptorProvider ?? throw new ArgumentNullException(nameof(columnDescriptorProvider));
            // Null unless the data source implements the interface; when present, it takes over
            // name correction, parent splitting and full-name joining.
            _columnNaming = context.DataSource as ICustomColumnNaming;
        }

        /// <summary>
        /// A single indexer column over a value-type or string item stands for the item itself; in
        /// every other case the ToString() pseudo-column is used.
        /// </summary>
        public ColumnDescriptorInfo GetDefaultColumn()
        {
            var rootColumns = RootColumns;

            if (rootColumns.Count == 1 && rootColumns[0].Descriptor is IndexerColumnDescriptor cd
                && (cd.Type.IsValueType || cd.Type == typeof(string)))
                return rootColumns[0];

            return GetColumn("ToString()");
        }
        public ColumnDescriptorInfo GetColumn(string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
                return null;

            // Correction happens before the cache lookup, so cache keys are always corrected
            // names.
            if (_columnNaming != null)
                columnName = _columnNaming.CorrectName(columnName);

            if (_columns.TryGetValue(columnName, out var columnInfo))
                return columnInfo;


            // Without custom naming the parent is the text before the last dot, e.g.
            // "Customer.Address.City" gives "Customer.Address". A name with no dot, or whose only
            // dot is at position 0, is treated as a root name.
            var paretName = _columnNaming == null ? columnName.LastIndexOf('.') is var i && i > 0 ? columnName[..i] : null : _columnNaming.GetParentName(columnName);
            if (paretName == null)
            {
                columnInfo = RootColumns.FirstOrDefault(x => string.Equals(x.Name, columnName, StringComparison.Ordinal));
                if (columnInfo == null)
                {
                    // "this[]" and "ToString()" are created on demand when the root columns do not
                    // already contain them; any other unknown root name fails.
                    if (string.Equals(columnName, "this[]", StringComparison.Ordinal))
                    {
                        var columnDescriptor = new IndexerColumnDescriptor(DataSource.GetItemType() ?? typeof(object), false);
                        columnInfo = new ColumnDescriptorInfo(columnDescriptor.Type, columnDescriptor.Name, "Item", null, columnDescriptor);
                    }
                    else if (string.Equals(columnName, "ToString()", StringComparison.Ordinal))
                    {
                        var columnDescriptor = new ToStringColumnDescriptor();
                        columnInfo = new ColumnDescriptorInfo(columnDescriptor.Type, columnDescriptor.Name, "Item", null, columnDescriptor);
                    }
                    else
                        return null;
                }

                _columns.Add(columnName, columnInfo);

                return columnInfo;
            }

            // The recursion walks up one level per call and caches each parent it resolves, so
            // deep names reuse earlier work.
            var parentInfo = GetColumn(paretName);
            if (parentInfo == null)
                return null;

            var nestedInfos = GetNestedColumns(parentInfo);
            if (nestedInfos.Count == 0)
                return null;

            // Nested entries are matched by their full name, e.g. "Customer.Name" rather than
            // "Name".
            columnInfo = nestedInfos.FirstOrDefault(x => string.Equals(x.Name, columnName, StringComparison.Ordinal));
            if (columnInfo == null)
                return null;

            _columns.Add(columnName, columnInfo);

            return columnInfo;
        }
        public IList<ColumnDescriptorInfo> GetNestedColumns(ColumnDescriptorInfo columnInfo)
        {
            var column = columnInfo.Descriptor;
            // Nested columns exist only when a custom provider is present, or for reference types
            // other than string and object that are not image types. When the platform supplies no
            // image check, the type counts as not an image.
            if (column.CustomColumnProvider != null ||
                column.Type != typeof(string) && column.Type != typeof(object) && !column.Type.IsValueType && UIPlatformUtils.IsImageType?.Invoke(column.Type) != true)
            {
                if (!_nestedColumns.TryGetValue(column.Name, out var columns))
                {
                    var typeColumns = column.CustomColumnProvider is { } customColumnProvider ? customColumnProvider.GetTypeColumnsDescriptor() : _columnDescriptorProvider.CreateFromType(column.Type);
                    columns = typeColumns.Columns.Where(CanUseColumn).Select(x => CreateNestedDescriptorInfo(columnInfo, x)).ToList().AsReadOnly();

                    _nestedColumns.Add(column.Name, columns);
                }

                return columns;
            }

            // Strings, object, value types and image types have no nested columns.
            return Array.Empty<ColumnDescriptorInfo>();
        }

        internal ColumnDescriptorInfo Attach(IColumnDescriptor column)
        {
            switch (column)
            {
                case IndexerColumnDescriptor:
                    // Indexer descriptors are wrapped fresh on each call and are not put into the
                    // name cache.
                    return new ColumnDescriptorInfo(column.Type, column.Name, "Item", null, column);
                // An expression column may replace an earlier expression column of the same name,
                // but not a column of another kind.
                case ExpressionColumnDescriptor cdc when _columns.TryGetValue(column.Name, out var i) && i.Descriptor is not ExpressionColumnDescriptor:
                    throw new ArgumentException("Can not register expression column with name '" + column.Name + "'. Column with that already exits.");
                case ExpressionColumnDescriptor cdc:
                {
                    var columnInfo = new ColumnDescriptorInfo(column.Type, column.Name, cdc.DisplayName, null, column);
                    _columns[column.Name] = columnInfo;
                    return columnInfo;
                }
                default:
                {
                    // Any other descriptor must be the very instance that the resolver already
                    // produces for that name.
                    var columnInfo = GetColumn(column.Name);
                    if (columnInfo == null)
                        throw new ArgumentException("Failed to attach column '" + column.Name + "'.");
                    if (columnInfo.Descriptor != column)
                        throw new ArgumentException("Column '" + column.Name + "' is not unique.");

                    return columnInfo;
                }
            }
        }

        private bool CanUseColumn(ColumnDescriptorInfo column) => 
            column.Descriptor.CanUse(Context);


        private ColumnDescriptorInfo CreateNestedDescriptorInfo(ColumnDescriptorInfo parentInfo, ColumnDescriptorInfo columnDescriptorInfo)
        {
            var parentDescriptor = parentInfo.Descriptor;
            
            // Descriptors that already know their parent are used as they are once the parent is
            // confirmed to be the same instance; the others are wrapped below.
            if (columnDescriptorInfo.Descriptor is INestedColumnDescriptor nestedDescriptor)
            {
                if (nestedDescriptor.Parent != parentDescriptor)
                    throw new InvalidOperationException($"Nested column has different parent then expected ('{nestedDescriptor.Parent.Name}' is not parent of '{columnDescriptorInfo.Name}').");
            }
            else
            {
                // E.g. parent "Customer" and child "Name" give "Customer.Name".
                var name = _columnNaming == null ? parentDescriptor.Name + "." + columnDescriptorInfo.Name : _columnNaming.GetFullName(parentDescriptor.Name, columnDescriptorInfo.Name);
                var descriptor = columnDescriptorInfo.Descriptor;
                nestedDescriptor = new ValueNestedColumnDescriptor(name, parentDescriptor, descriptor);
                // The wrapped info keeps the child's type, display name and description, and it is
                // linked to the parent info.
                columnDescriptorInfo = new ColumnDescriptorInfo(columnDescriptorInfo.Type, nestedDescriptor.Name, columnDescriptorInfo.DisplayName, columnDescriptorInfo.Description, nestedDescriptor) { Parent = parentInfo };
            }

            return columnDescriptorInfo;
        }
    }
}
