/*
 * Wraps the data source held by a DataSourceContext and presents it to binding code as a list
 * whose elements are row indexes. UIRow and UICell objects are built lazily and cached.
 * InitializeAsync resolves the source into an IList and sizes the row cache. The
 * PrepareToReadAsync overloads fill in missing rows, first batching reads for remote columns.
 * GetCell formats and caches one cell at a time. Writes through IList, AddNew, SetCellValue or
 * CustomSort drop the row cache through ClearCache, and a single-slot semaphore serializes
 * initialization and preparation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Components;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>
    /// Each list element is its own row index, so the component handed to the property descriptors
    /// from ITypedList is an int, not a data item.
    /// </summary>
    public sealed class DataSourceAdapter : IDisposable,
        ITypedList, IBindingList, ICancelAddNew
    {
        // Properties
        internal UIPlatform Platform { get; set; }

        // Columns
        internal ISectionController Section { get; set; }
        /// <summary>
        /// Supplies Owner and DataSource, and receives the resolved list in InitializeAsync so that
        /// column descriptors can read it.
        /// </summary>
        internal DataSourceContext Context { get; }
        /// <summary>
        /// Run by ResetLayout; a null delegate makes ResetLayout do nothing.
        /// </summary>
        internal Action ResetLayoutDelegate { get; set; }
        internal List<UIElementFormat> RawFormatters { get; }

        // Data
        private IList _sourceList;
        /// <summary>
        /// Locked in the constructor before the descriptors are walked.
        /// </summary>
        public DataSourceAdapterColumnCollection Columns { get; }

        /// <summary>
        /// One slot, so only one initialization or async preparation runs at a time.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// One slot per source item, where null means the row has not been built yet; its length is
        /// compared with the source count to detect that the list has grown or shrunk.
        /// </summary>
        private UIRow[] _records = Array.Empty<UIRow>();
        private readonly Action<UIRow> _rowFormatter;

        /// <summary>
        /// Distinct descriptors, including nested parents, that have a Remote reader; their values
        /// are fetched in batches before rows are built.
        /// </summary>
        private IList<IColumnDescriptor> RemoteColumns { get; } = new List<IColumnDescriptor>();

        public object Owner => Context.Owner;
        public object DataSource => Context.DataSource;

        /// <summary>
        /// When set, a range preparation widens to the whole cache, from 0 to its current length.
        /// </summary>
        public bool IsPrepareAllMode { get; set; }
        /// <summary>
        /// Decides whether range preparation takes the semaphore and whether a Cocoa GetRow loads
        /// through PrepareToReadAsync instead of building the row inline.
        /// </summary>
        public bool IsAsync => _sourceList is IDataSourceWithPrepareAsync || RemoteColumns.Count > 0;
        public bool IsPreparing { get; private set; }
        public bool IsInitialized => _sourceList != null;
        /// <summary>
        /// Set when the resolved list is an IReadOnlyDataSource; ClearCache then keeps the cached
        /// rows.
        /// </summary>
        public bool IsReadOnlyMode { get; private set; }
        public int RowCount => _records.Length;

        // New
        private int _newIndex = -1;

        // Ctor
        internal DataSourceAdapter(DataSourceContext context, DataSourceAdapterColumnCollection columns, Action<UIRow> rowFormatter, List<UIElementFormat> rawFormatters)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));

            Columns = columns ?? throw new ArgumentNullException(nameof(columns));
            columns.Lock();

            // Walks every column descriptor and, through the Parent selector, its nested parents;
            // a remote descriptor reached from several columns is registered and prepared only
            // once because of the Contains check.
            foreach (var column in CollectionHelper.Recursive(columns.Select(x => x.Descriptor), x => (x as INestedColumnDescriptor)?.Parent))
                if (column.Remote != null && !RemoteColumns.Contains(column))
                {
                    RemoteColumns.Add(column);
                    column.Remote.PrepareContext(Context);
                }

            // Top-level descriptors prepare the context after every remote one has done so.
            foreach (var column in columns)
                column.Descriptor.PrepareContext(Context);

            _rowFormatter = rowFormatter;
            RawFormatters = rawFormatters;
        }

        // Async
        public async Task InitializeAsync()
        {
            // Read before waiting: if a preparation was already running when this call began, the
            // call waits for it, then returns without resolving the source again.
            var isPreparing = IsPreparing;
            await _semaphore.WaitAsync().ConfigureAwait(false);

            if (isPreparing)
            {
                _semaphore.Release();
                return;
            }

            IsPreparing = true;
            try
            {
                var dataSource = DataSource;

                // The source may first hand back another object, which then goes through the list
                // resolution below.
                if (dataSource is IDataSourceWithGetSourceAsync gsa)
                    dataSource = await gsa.GetSourceAsync();

                // Resolution order is async list, IListSource, plain IList, then a read-only
                // snapshot of any IEnumerable. A HashSet, for example, reaches the last branch and
                // later changes to it are not seen. If nothing matches, the list stays null and
                // IsInitialized stays false.
                _sourceList =
                    (dataSource as IDataSourceWithAsyncGetList is { } asyncGetList ? await asyncGetList.GetListAsync().ConfigureAwait(false) : null) ??
                    (dataSource is IListSource lsl ? lsl.GetList() : null) ??
                    (dataSource as IList) ??
                    (dataSource as IEnumerable)?.Cast<object>().ToList().AsReadOnly();
                Context.DataSourceList = _sourceList;
                IsReadOnlyMode = _sourceList is IReadOnlyDataSource;

                // Removing before adding keeps a single handler when InitializeAsync runs again on
                // the same list.
                if (_sourceList is INotifyCollectionChanged ncc)
                {
                    ncc.CollectionChanged -= OnCollectionChanged;
                    ncc.CollectionChanged += OnCollectionChanged;
                }

                var newCount = _sourceList?.Count ?? 0;
                // Every slot starts null; rows are created later by preparation or by GetRow.
                _records = newCount == 0 ? Array.Empty<UIRow>() : new UIRow[newCount];
            }
            finally
            {
                // Runs even when resolution throws, so later calls are not treated as waiting on a
                // preparation that has ended.
                IsPreparing = false;
                _semaphore.Release();
            }
        }
        /// <summary>
        /// Lets the source prepare all of its data and resizes the cache when the count changed;
        /// the result is true only when the row count differs from the count seen on entry.
        /// </summary>
        public async Task<bool> PrepareToReadAsync()
        {
            var oldLength = _records.Length;
            var isPreparing = IsPreparing;

            await _semaphore.WaitAsync().ConfigureAwait(false);
            if (isPreparing)
            {
                _semaphore.Release();
                // Compared with the length captured before waiting, so a resize made by the
                // preparation this call waited on is still reported.
                return _records.Length != oldLength;
            }

            IsPreparing = true;
            try
            {
                var source = _sourceList;
                if (source is IDataSourceWithPrepareAsync ps)
                    await ps.PrepareAsync().ConfigureAwait(false);

                var newCount = _sourceList?.Count ?? 0;
                if (_records.Length != newCount)
                    _records = new UIRow[newCount];
            }
            finally
            {
                IsPreparing = false;
                _semaphore.Release();
            }

            return _records.Length != oldLength;
        }
        /// <summary>
        /// Builds rows for at most count items starting at index. For example, with 100 cached
        /// slots, index 90 and count 20 give the range 90..99. Returns true when rows were created
        /// or the row count changed.
        /// </summary>
        public async Task<bool> PrepareToReadAsync(int index, int count)
        {
            var oldLength = _records.Length;
            var loaded = false;

            // In prepare-all mode the caller's range is replaced by the whole cache.
            if (IsPrepareAllMode)
            {
                index = 0;
                count = oldLength;
            }

            var isAsync = IsAsync;
            // Only async sources take the semaphore; synchronous ones run without it.
            if (isAsync)
                await _semaphore.WaitAsync().ConfigureAwait(false);

            IsPreparing = true;
            try
            {
                if (_sourceList != null && _records.Length != 0)
                {
                    // The two loops trim already built rows from both ends. For slots 10..19 with
                    // 10–12 and 18–19 built, the range becomes 13..17; built rows inside the range
                    // are skipped one by one by the null checks below.
                    var from = index;
                    var to = Math.Min(_records.Length, index + count) - 1;

                    for (; from <= to; from++)
                        if (_records[from] == null) break;

                    for (; to > from; to--)
                        if (_records[to] == null) break;

                    // When every row in the range is built, from passes to and nothing is read.
                    if (from <= to)
                    {
                        var source = _sourceList;
                        if (source is IDataSourceWithPrepareAsync ps)
                            await ps.PrepareAsync(from, to - from + 1).ConfigureAwait(false);

                        // Ensure that both array has equal count
                        var newLength = _sourceList.Count;
                        // Preparing may change the source count; the cache is then rebuilt empty
                        // at the new size and the upper bound is clamped to it.
                        if (_records.Length != newLength)
                        {
                            _records = new UIRow[newLength];
                            if (to >= _records.Length)
                                to = _records.Length - 1;
                        }

                        // Each remote column reads in one batch: begin, include the value of every
                        // unbuilt item in the range, then await the end so that values are
                        // available before rows are built.
                        foreach (var column in RemoteColumns)
                        {
                            column.Remote.ReadBegin(Context);

                            for (var i = from; i <= to; i++)
                                if (_records[i] == null)
                                {
                                    var component = _sourceList[i];
                                    column.Remote.ReadInclude(Context, column.GetValue(Context, component));
                                }

                            await column.Remote.ReadEndAsync(Context).ConfigureAwait(false);
                        }

                        // Only null slots get a new UIRow, so rows built earlier keep their cached
                        // cells.
                        for (var rowIndex = from; rowIndex <= to; rowIndex++)
                            if (_records[rowIndex] == null)
                            {
                                var item = _sourceList[rowIndex];

                                var row = new UIRow(Context, rowIndex, item);
                                _records[rowIndex] = row;

                                loaded = true;
                            }
                    }
                }
            }
            finally
            {
                IsPreparing = false;
                if (isAsync)
                    _semaphore.Release();
            }

            return _records.Length != oldLength || loaded;
        }
        /// <summary>
        /// The large count loads everything, because the upper bound is clamped to the cache
        /// length.
        /// </summary>
        public Task<bool> PrepareToReadAllAsync() => PrepareToReadAsync(0, 1000000000);

        // Row Cell
        private UIRow GetRow(int index)
        {
            // An index past the cache gives null instead of an exception.
            if (index >= _records.Length)
                return null;

            // Force load all data (Cocoa only). Need for correct and uniform sorting
            if (_records[index] == null && Platform?.Kind == UIPlatformKind.Cocoa)
            {
                if (IsAsync || _records.Length != _sourceList?.Count)
                    UITaskFactory.Run(() => PrepareToReadAsync(index, 50)).Wait();
                else
                {
                    var item = _sourceList[index];
                    var row = new UIRow(Context, index, item);
                    _records[index] = row;
                }
            }

            return _records[index];
        }
        public UICell GetCell(int index, IColumnDescriptor column)
        {
            // A descriptor that is not one of this adapter's columns gives index -1 and a null
            // cell.
            var columnIndex = Columns[column]?.Index ?? -1;
            return columnIndex < 0 ? null : GetCell(index, columnIndex);
        }
        /// <summary>
        /// A cell is built once per row and column and then served from row.Cells. An error cell is
        /// cached the same way, so a failing cell is not retried until the cache is cleared.
        /// </summary>
        public UICell GetCell(int index, int columnIndex)
        {
            var row = GetRow(index);
            if (row is null)
                return null;

            var columnInfo = Columns[columnIndex];

            var cell = row.Cells?[columnIndex];
            if (cell is null)
            {
                var hasError = false;

                // Row styling runs once per row. The data-source provider is asked by index first,
                // then the item's own provider, but only for reference types other than string;
                // the row formatter runs last.
                void FormatRow()
                {
                    IGridRowStyle rowStyle;

                    try
                    {
                        if (!row.RowStyleLoaded)
                        {
                            rowStyle = ServiceUtils.GetService<IGridRowStyleProvider>(DataSource)?.GetRowStyle(index);

                            if (rowStyle is null)
                            {
                                // Do not invoke property `row.Item` until it is really needed.
                                var item = row.Item;
                                if (item != null && (!item.GetType().IsValueType && item.GetType() != typeof(string)))
                                    rowStyle = ServiceUtils.GetService<IGridRowObjectStyleProvider>(item)?.GetRowStyle();
                            }

                            if (rowStyle != null)
                            {
                                row.BackgroundColor = rowStyle.BackColor;
                                row.Color = rowStyle.ForeColor;
                                row.Font = rowStyle.Font;
                            }

                            _rowFormatter?.Invoke(row);
                        }
                    }
                    catch
                    {
                        hasError = true;
                    }
                    finally
                    {
                        // Set in finally, so a row whose styling threw is not styled again and its
                        // later cells are formatted normally.
                        row.RowStyleLoaded = true;
                    }
                }
                void FormatCell()
                {
                    try
                    {
                        var context = Context;
                        // Indexer columns read the row index instead of the item.
                        var itemSource = columnInfo.Descriptor is IndexerColumnDescriptor ? (object)row.Index : row.Item;
                        if (itemSource != null)
                        {
                            cell = new UICell(row, columnInfo.Descriptor)
                            {
                                Value = columnInfo.Descriptor.GetValue(context, itemSource),
                            };
                            columnInfo.Descriptor.FillCell(context, cell);

                            // A default caption is made only when the column has no ValueFormat; a
                            // ValueFormat caption is applied after the style merge and overrides
                            // the caption.
                            if (!cell.HasCaption && string.IsNullOrWhiteSpace(columnInfo.ValueFormat))
                                cell.Caption = ColumnDescriptorHelper.Format(cell.Value, cell.DisplayFormat, false);

                            // The source-level style, looked up by row index and column name,
                            // applies only to non-nested columns; the component's own provider is
                            // the fallback.
                            var style = !(columnInfo.Descriptor is INestedColumnDescriptor) ? ServiceUtils.GetService<IGridCellStyleProvider>(DataSource)?.GetCellStyle(index, columnInfo.Name) : null;
                            style ??= ServiceUtils.GetService<IGridCellObjectStyleProvider>(cell.Component)?.GetCellStyle(columnInfo.Name);
                            if (style != null)
                                ColumnDescriptorHelper.MergeCellWithStyle(cell, style);

                            if (!string.IsNullOrWhiteSpace(columnInfo.ValueFormat))
                                cell.Caption = ColumnDescriptorHelper.Format(cell.Value, columnInfo.ValueFormat.Trim(), false);

                            columnInfo.CellFormatter?.Invoke(cell);
                        }
                        else
                        {
                            // An item of null still gets an empty cell, which below picks up the
                            // default alignment and the row's font and colors.
                            cell = new UICell(row, columnInfo.Descriptor);
                        }

                        var cellAlignment = cell.Alignment;
                        if (!cellAlignment.HasValue)
                        {
                            cellAlignment = ColumnDescriptorHelper.GetDefaultAlignment(columnInfo.Descriptor);
                            cell.Alignment = cellAlignment;
                        }

                        // Font and colors left at their defaults are inherited from the row, which
                        // the row styling has already set.
                        if (cell.Font.IsDefault)
                            cell.Font = cell.Row.Font;
                        if (cell.Color.IsDefault)
                            cell.Color = cell.Row.Color;
                        if (cell.BackgroundColor.IsDefault)
                            cell.BackgroundColor = cell.Row.BackgroundColor;
                    }
                    catch
                    {
                        hasError = true;
                    }
                }

                // Cell formatting is skipped when row styling failed on this call, and the error
                // cell is stored in its place.
                FormatRow();

                if (!hasError)
                    FormatCell();

                if (hasError)
                    cell = new UICell(row, columnInfo.Descriptor) { Icon = UIPlatformIcons.Error, Caption = "Error" };

                // The cells array is created on first use and sized to the full column count.
                row.Cells ??= new UICell[Columns.Count];
                row.Cells[columnIndex] = cell;
            }

            return cell;
        }

        /// <summary>
        /// Grouping applies only to DateTime columns holding a DateTime value, otherwise null.
        /// DateYear and DateMonth round to that precision; DateRange and any unknown interval group
        /// by calendar day.
        /// </summary>
        internal object GetCustomGroupingValue(IColumnDescriptor column, string groupInterval, object value)
        {
            if (column.Type != typeof(DateTime) || !(value is DateTime date))
                return null;

            return groupInterval switch
            {
                "DateYear" => date.RoundTo(DateTimePrecision.Year),
                "DateMonth" => date.RoundTo(DateTimePrecision.Month),
                "DateRange" => date.Date,
                _ => date.Date,// Range
            };
        }
        /// <summary>
        /// Labels match GetCustomGroupingValue: the year number, "yyyy-MM" for months, and
        /// otherwise the culture's short date pattern.
        /// </summary>
        internal string GetCustomGroupingDisplay(IColumnDescriptor column, string groupInterval, object value)
        {
            if (column.Type != typeof(DateTime) || !(value is DateTime date))
                return null;

            return groupInterval switch
            {
                "DateYear" => date.RoundTo(DateTimePrecision.Year).Year.ToString(),
                "DateMonth" => date.RoundTo(DateTimePrecision.Month).ToString("yyyy-MM"),
                "DateRange" => date.ToString("d"),
                _ => date.ToString("d"),// Range
            };
        }

        // Value
        public void SetCellValue(int index, IColumnDescriptor column, object value)
        {
            // Throws when the row is not available, which on non-Cocoa platforms means it was
            // never prepared.
            var row = GetRow(index);
            if (row is null)
                throw new Exception($"Row at index {index} has not been loaded.");

            var source = column is IndexerColumnDescriptor ? (object)row.Index : row.Item;
            // A column that cannot write to this source ignores the value without an exception.
            if (!column.CanWrite(Context, source))
                return;

            column.SetValue(Context, source, value);
            // The whole cache is dropped, not just this row, so every row is built again.
            ClearCache();
        }

        // Other
        public void ClearCache()
        {
            // Replaces the cache with empty slots sized to the current count; in read-only mode
            // built rows are kept.
            if (!IsReadOnlyMode)
                _records = new UIRow[_sourceList?.Count ?? 0];
        }
        /// <summary>
        /// Only sources with their own sorting are sorted; the returned false tells the caller to
        /// sort some other way.
        /// </summary>
        public bool CustomSort(IColumnDescriptor descriptor)
        {
            if (!(DataSource is IDataSourceWithSorting dataSource))
                return false;

            dataSource.Sort(descriptor);
            ClearCache();
            return true;
        }

        // IHandleTable
        public bool Exists(int index, object item)
            => index >= 0 && index < RowCount && Equals(_sourceList[index], item);
        /// <summary>
        /// Can trigger a synchronous load on Cocoa through GetRow.
        /// </summary>
        public object GetItem(int index) => GetRow(index)?.Item;
        public DataSourceItemHandle GetRowHandle(int index) => new DataSourceItemHandle(index, _sourceList[index]);
        public DataSourceItemHandle FindRowHandle(object item, int lastIndex = -1, bool? fullSearch = default)
        {
            if (item == null)
                return null;

            // A negative index from the lookup means the item is not in the list.
            var index = _sourceList.FastIndexOf(item, lastIndex, fullSearch);
            return index < 0 ? null : new DataSourceItemHandle(index, _sourceList[index]);
        }
        public async Task<DataSourceItemHandle> FindRowHandleAsync(object item, int lastIndex = -1, bool? fullSearch = default)
        {
            if (item == null)
                return null;

            var index = await _sourceList.FastIndexOfAsync(item, lastIndex, fullSearch).ConfigureAwait(false);
            return index < 0 ? null : new DataSourceItemHandle(index, _sourceList[index]);
        }
        public DataSourceItemHandle[] FindRowHandles(HashSet<object> items, int lastIndex = -1, bool? fullSearch = default)
        {
            if (items.Count == 0)
                return Array.Empty<DataSourceItemHandle>();

            // Handles follow the order of the indexes the lookup returns.
            var indexes = _sourceList.FastIndexesOf(items, lastIndex, fullSearch);
            if (indexes.Length > 0)
            {
                var result = new DataSourceItemHandle[indexes.Length];
                for (var i = 0; i < result.Length; i++)
                    result[i] = new DataSourceItemHandle(indexes[i], _sourceList[indexes[i]]);

                return result;
            }

            return Array.Empty<DataSourceItemHandle>();
        }
        public async Task<DataSourceItemHandle[]> FindRowHandlesAsync(HashSet<object> items, int lastIndex = -1, bool? fullSearch = default)
        {
            if (items.Count == 0)
                return Array.Empty<DataSourceItemHandle>();

            var indexes = await _sourceList.FastIndexesOfAsync(items, lastIndex, fullSearch).ConfigureAwait(false);

            if (indexes.Length > 0)
            {
                var rows = new DataSourceItemHandle[indexes.Length];
                for (var i = 0; i < rows.Length; i++)
                    rows[i] = new DataSourceItemHandle(indexes[i], _sourceList[indexes[i]]);

                return rows;
            }

            return Array.Empty<DataSourceItemHandle>();
        }

        // Events
        public event EventHandler Reset;
        /// <summary>
        /// A Reset action raises Reset and any other action raises Refreshed; the row cache is left
        /// to the handlers.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                Reset?.Invoke(this, EventArgs.Empty);
            else
                Refreshed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Refreshed;

        // Dispose
        public void ResetLayout()
        {
            ResetLayoutDelegate?.Invoke();
        }
        /// <summary>
        /// Only detaches the change handler; the source list and cache are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (_sourceList is INotifyCollectionChanged ncc) ncc.CollectionChanged -= OnCollectionChanged;
        }

        // ICollection
        int ICollection.Count => RowCount;
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
        /// <summary>
        /// Copies the source items, unlike the enumerator and indexer, which yield row indexes.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            _sourceList.CopyTo(array, index);
        }
        /// <summary>
        /// Enumerates 0..RowCount-1, matching the indexer that returns the index itself.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => Enumerable.Range(0, RowCount).GetEnumerator();

        // IList
        bool IList.IsReadOnly => IsReadOnlyMode || IsAsync || _sourceList?.IsReadOnly != false;
        bool IList.IsFixedSize => _sourceList?.IsFixedSize ?? true;
        object IList.this[int index] { get => index; set => throw new NotSupportedException(); }
        /// <summary>
        /// Searches the source items, not the index values.
        /// </summary>
        int IList.IndexOf(object value)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            return _sourceList.IndexOf(value);
        }
        bool IList.Contains(object value) => ((IList)this).IndexOf(value) >= 0;
        /// <summary>
        /// Every write through IList clears the row cache afterwards, so indexes shifted by the
        /// change do not keep stale rows.
        /// </summary>
        int IList.Add(object value)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            var index = _sourceList.Add(value);
            ClearCache();
            return index;
        }
        void IList.Clear()
        {
            if (_sourceList == null) throw new InvalidOperationException();
            _sourceList.Clear();
            ClearCache();
        }
        void IList.Insert(int index, object value)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            _sourceList.Insert(index, value);
            ClearCache();
        }
        void IList.Remove(object value)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            _sourceList.Remove(value);
            ClearCache();
        }
        void IList.RemoveAt(int index)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            _sourceList.RemoveAt(index);
            ClearCache();
        }

        // ITypedList
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            if (DataSource is ITypedList typedList)
                return typedList.GetListName(listAccessors);

            return string.Empty;
        }
        /// <summary>
        /// One descriptor per column in column order; listAccessors is not used.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var properties = Columns
                .Select((x, i) => (PropertyDescriptor)new ColumnPropertyDescriptor(this, x.Descriptor, x.Index))
                .ToArray();

            return new PropertyDescriptorCollection(properties);
        }

        // ICancelAddNew
        public object AddNew()
        {
            if (_sourceList == null) throw new InvalidOperationException();
            var itemType = CollectionHelper.GetItemType(_sourceList);
            var newItem = itemType == typeof(string) ? string.Empty : Activator.CreateInstance(CollectionHelper.GetItemType(_sourceList));
            _newIndex = _sourceList.Add(newItem);
            ClearCache();
            return newItem;
        }
        /// <summary>
        /// Only the pending index is removed; another index is ignored, and an index out of range
        /// just clears the pending state.
        /// </summary>
        void ICancelAddNew.CancelNew(int itemIndex)
        {
            if (_sourceList == null) throw new InvalidOperationException();
            if (itemIndex != _newIndex)
                return;

            if (itemIndex >= 0 && itemIndex < _sourceList.Count)
            {
                _sourceList.RemoveAt(itemIndex);
                ClearCache();
            }

            _newIndex = -1;
        }
        /// <summary>
        /// Commits the pending item by forgetting its index.
        /// </summary>
        void ICancelAddNew.EndNew(int itemIndex)
        {
            _newIndex = -1;
        }

        // IBindingList
        bool IBindingList.AllowNew
        {
            // New rows are refused for read-only lists, a single "ToString()" column or an unknown
            // item type; value types and strings are allowed, and other types need a concrete
            // class with a default constructor.
            get
            {
                if (((IList)this).IsReadOnly)
                    return false;

                if (Columns.Count == 1 && Columns[0].Name == "ToString()")
                    return false;

                var itemType = CollectionHelper.GetItemType(_sourceList);
                if (itemType == null)
                    return false;

                // string add support
                if (itemType.IsValueType || itemType == typeof(string))
                    return true;

                return !itemType.IsAbstract &&
                       !itemType.IsInterface &&
                       TypeUtils.HasDefaultConstructor(itemType);
            }
        }
        bool IBindingList.AllowEdit => !IsReadOnlyMode;
        bool IBindingList.AllowRemove => !((IList)this).IsReadOnly;
        /// <summary>
        /// Change notification goes through the Reset and Refreshed events instead, so these
        /// accessors ignore subscribers.
        /// </summary>
        event ListChangedEventHandler IBindingList.ListChanged { add { } remove { } }
        bool IBindingList.SupportsChangeNotification => false;
        void IBindingList.AddIndex(PropertyDescriptor property) => throw new NotSupportedException();
        void IBindingList.RemoveIndex(PropertyDescriptor property) => throw new NotSupportedException();
        bool IBindingList.SupportsSorting => false;
        bool IBindingList.IsSorted => false;
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) => throw new NotSupportedException();
        void IBindingList.RemoveSort() => throw new NotSupportedException();
        ListSortDirection IBindingList.SortDirection => throw new NotSupportedException();
        PropertyDescriptor IBindingList.SortProperty => throw new NotSupportedException();
        bool IBindingList.SupportsSearching => false;
        int IBindingList.Find(PropertyDescriptor property, object key) => throw new NotSupportedException();

        // Helpers
        internal sealed class ColumnPropertyDescriptor : PropertyDescriptor
        {
            // Fields
            private readonly DataSourceAdapter _owner;
            private readonly IColumnDescriptor _column;
            private readonly int _index;

            /// <summary>
            /// Once any read throws, every later read through this descriptor returns null.
            /// </summary>
            private bool _hasError;

            // Ctor
            public ColumnPropertyDescriptor(DataSourceAdapter owner, IColumnDescriptor member, int index)
                : base(member.Name, member.Attributes.ToArray())
            {
                Guard.ArgumentNotNull(member, nameof(member));

                _owner = owner;
                _column = member;
                _index = index;
            }

            // ColumnProperty
            public override string DisplayName => _column.Name;
            public override bool IsReadOnly => false;
            public override bool CanResetValue(object component) { return false; }
            public override Type ComponentType => typeof(object);
            public override Type PropertyType => _column.Type;
            public override bool ShouldSerializeValue(object component) { return false; }

            public override bool SupportsChangeEvents => false;

            // Value
            public override object GetValue(object component)
            {
                if (_hasError)
                    return null;

                try
                {
                    // The component is a row index, as supplied by the adapter's indexer and
                    // enumerator.
                    var index = (int)component;

                    var cell = _owner.GetCell(index, _index);
                    // On Cocoa a missing cell throws here, the catch sets the error flag, and the
                    // descriptor then stops returning values.
                    if (cell is null && _owner.Platform?.Kind == UIPlatformKind.Cocoa)
                        throw new Exception($"Row at index {index} has not been loaded.");

                    return cell?.Value;
                }
                catch
                {
                    _hasError = true;
                    return null;
                }
            }
            public override void SetValue(object component, object value)
            {
                var index = (int)component;

                // Goes through SetCellValue, so a write clears the whole row cache.
                _owner.SetCellValue(index, _column, value);
            }
            public override void ResetValue(object component)
            {
            }

            // Object
            public override bool Equals(object obj) => obj is ColumnPropertyDescriptor other && Equals(_column, other._column);
            public override int GetHashCode() => _column.GetHashCode();
        }
    }
}
