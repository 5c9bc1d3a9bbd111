/*
 * Presents one mobile report as a page: a search bar above a list whose item layout comes from the
 * report's view definition. ReportVM builds that UI model, its commands and an optional filter
 * dialog. The nested ReportDataSource fetches rows from the report API in pages and keeps them in
 * a sparse array sized to the server's total count. Typing in the search box, closing the filter
 * dialog or calling Refresh drops the current data source. The next read of DataSource then builds
 * a new one from the current search text and filter arguments. List cells pull values through
 * delegate members that call GetProperty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

using Zalledor.UI;

using Newtonsoft.Json;

using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.Reflection;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Components;
using LayoutAlignment = FenraNix.UI.UILayoutAlignmentOption;
using ELMEVEX.Utils;

using Vendo.API.DTO;
using Vendo.API.DTO.Interfejsy.Raporty;
using Allaren.Data;
using Allaren.Localization;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Reports.ViewModels;
using TalteZa.Services.Printing;
using TalteZa.UI;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewProcedure;

namespace TalteZa.Modules.Reports
{
    [UIController]
    [UIViewTemplate(HasLabelDefault = false, VerticalFillDefault = true)]
    public class ReportVM : VendoPageVM, IUICustomModelViewProvider, ICustomUICommandManagerProvider
    {
        public override TalteZaPageType PageType => TalteZaPageType.Reports;
        public override bool Available => true;

        public ReportVM(RaportMobilnyDefinicjaDTO definition)
        {
            Guard.ArgumentNotNull(definition, nameof(definition));

            this.Definition = definition;
            // A filter view model is created only when the definition has at least one filter.
            // Otherwise m_filtersView stays null, the source gets no arguments and CreateCommands
            // adds no filter command.
            m_filtersView = Definition.Filtry?.Length > 0 ? new ReportFilterVM(definition.Raport.SzablonID.GetValueOrDefault(), Definition.Filtry) : null;
        }

        private UIElementCommand[] _commands;
        /// <summary>
        /// Built once and shared, so the commands shown in CreateViewModel are the same instances
        /// registered in GetUICommandManager.
        /// </summary>
        private UIElementCommand[] Commands => _commands ??= CreateCommands();

        public RaportMobilnyDefinicjaDTO Definition { get; }

        public IReportDataSourceRecord FocusedRow
        {
            get => _focusedRow;
            set => SetValue(nameof(FocusedRow), ref _focusedRow, value);
        }

        public IList SelectedRows
        {
            get => _selectedRows;
            set => SetValue(nameof(SelectedRows), ref _selectedRows, value);
        }

        /// <summary>
        /// Builds a new list on each read and returns null when nothing is selected. Every selected
        /// item must be an IReportDataSourceRecord or the cast throws.
        /// </summary>
        public IList<IReportDataSourceRecord> SelectedRowsInternal => SelectedRows?.Cast<IReportDataSourceRecord>().ToList();

        /// <summary>
        /// Built lazily, so after _dataSource is set to null the next binding read creates a source
        /// with the current SearchText and filter arguments.
        /// </summary>
        public ReportDataSource DataSource
        {
            get
            {
                if (_dataSource == null)
                {
                    _dataSource = CreateDataSource();
                }

                return _dataSource;
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // The reload runs only when the value actually changed.
                if (SetValue(nameof(SearchText), ref _searchText, value))
                {
                    // Cancelling the previous token keeps only the last keystroke's pending reload
                    // alive. Example: typing three letters within 750 ms cancels the first two
                    // delays, so one reload happens about 750 ms after the last letter.
                    m_searchTokenSource?.Cancel();

                    m_searchTokenSource = new CancellationTokenSource();
                    CancellationToken token = m_searchTokenSource.Token;

                    // Passing the token also stops the task from starting if it is cancelled
                    // before it is scheduled.
                    Task.Run(() =>
                    {
                        Task.Delay(750).Wait();

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        // The check is repeated inside the posted action because a newer keystroke
                        // can cancel the token between the delay ending and the action running.
                        UIManager.Post(this, 1, () =>
                        {
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }

                            // Clearing the field makes the lazy DataSource getter create a source
                            // that carries the new search text.
                            _dataSource = null;
                            CallPropertyChanged(nameof(DataSource));
                        });
                    }, token);
                }
            }
        }

        public void Refresh()
        {
            this._dataSource = null;
            // Uses a null property name rather than only DataSource, so every binding on this view
            // model is told to re-read.
            CallPropertyChanged(null);
        }

        public override string ToString()
        {
            // Uses the display name when present, otherwise the report's own name.
            return Definition.Raport.NazwaWyswietlana ?? Definition.Raport.Raport;
        }

        #region DataSource

        private ReportDataSource CreateDataSource()
        {
            // Takes a snapshot of the filter arguments and search text. Later changes to either
            // take effect only after _dataSource is cleared and rebuilt.
            return new ReportDataSource(Definition.Raport.Paczka, Definition.Raport.Raport, Definition.Raport.SzablonID, Definition.Widok, m_filtersView?.Arguments, SearchText);
        }

        /// <summary>
        /// A read-only, lazily paged list. m_rows holds one slot per server record, and a slot
        /// stays null until the page containing it is fetched. All reads of m_rows go through
        /// m_locker.
        /// </summary>
        public class ReportDataSource : IList<IReportDataSourceRecord>, IList, IServerModeDataSource, IRefreshableDataSource
        {
            /// <summary>
            /// Size of the first page and the base width of the window fetched around a missing
            /// row. It is static, so changing it affects every report source.
            /// </summary>
            public static int LoadCount { get; set; } = 100;

            private readonly string m_packageName;
            private readonly string m_reportName;
            private readonly int? m_templateId;
            private readonly RaportMobilnyDefinicjaWidokDTO m_viewDefinition;
            private readonly global::TalteZa.Modules.Reports.ViewModels.ReportFilterVM.ReportViewArgument[] m_arguments;
            private readonly string m_searchText;

            /// <summary>
            /// Null until the first page loads. The first response sets its length to the server's
            /// total record count.
            /// </summary>
            private Row[] m_rows;
            private readonly object m_locker = new object();

            public ReportDataSource(string packageName, string reportName, int? templateId, RaportMobilnyDefinicjaWidokDTO viewDefinition, global::TalteZa.Modules.Reports.ViewModels.ReportFilterVM.ReportViewArgument[] arguments, string searchText = null)
            {
                Guard.ArgumentNotNull(viewDefinition, nameof(viewDefinition));

                this.m_packageName = packageName;
                this.m_reportName = reportName;
                this.m_templateId = templateId;
                this.m_viewDefinition = viewDefinition;
                this.m_arguments = arguments;
                this.m_searchText = searchText;
            }

            /// <summary>
            /// Discards any cached rows, fetches the first page and returns this source.
            /// </summary>
            public object Load()
            {
                Refresh();
                PrepareData();
                return this;
            }

            /// <summary>
            /// Only clears the cache. Rows are fetched again on the next access to RowCount or an
            /// indexer.
            /// </summary>
            public void Refresh()
            {
                lock (m_locker)
                {
                    if (m_rows != null)
                    {
                        this.m_rows = null;
                    }
                }
            }

            #region PrepareData

            /// <summary>
            /// Fetches the first LoadCount records, but only when nothing is cached yet. This first
            /// fetch also fixes the row count.
            /// </summary>
            private void PrepareData()
            {
                lock (m_locker)
                {
                    if (m_rows == null)
                    {
                        LoadData(ref m_rows, 0, LoadCount);
                    }
                }
            }

            /// <summary>
            /// Makes sure the given row is present. It loads the first page if nothing is cached,
            /// or otherwise loads a window of missing rows around the requested row.
            /// </summary>
            private void PrepareData(int row)
            {
                lock (m_locker)
                {
                    if (m_rows == null)
                    {
                        Guard.ArgumentIndexInRange(row, nameof(row), 0, 0);

                        LoadData(ref m_rows, 0, LoadCount);
                    }
                    else
                    {
                        Guard.ArgumentIndexInRange(row, nameof(row), m_rows.Length, 0);

                        if (m_rows[row] == null)
                        {
                            // Starts with a window of LoadCount rows centred on the row, clamped
                            // to the array. Example: LoadCount 100, row 500 of 1000 gives start
                            // 450 and end 550.
                            var start = Math.Max(row - LoadCount / 2, 0);
                            var end = Math.Min(start + LoadCount, m_rows.Length - 1);

                            // Both ends are narrowed past rows already cached next to the window.
                            // Example: if rows 400–479 are cached, start moves from 450 to 480.
                            while (start < row && m_rows[start] != null)
                            {
                                start++;
                            }

                            while (end > row && m_rows[end] != null)
                            {
                                end--;
                            }

                            // Limits the window to at most 50 rows on each side of the requested
                            // row, whatever LoadCount is. In the example above, rows 480–550 are
                            // fetched, which is 71 records.
                            start = Math.Max(row - 50, start);
                            end = Math.Min(row + 50, end);

                            LoadData(ref m_rows, start, end - start + 1);
                        }
                    }
                }
            }

            /// <summary>
            /// Asks the report API for count records starting at offset, with the package, report,
            /// template, search text and any filter arguments that have a value. It then copies the
            /// returned cells into Row objects at offset + i.
            /// </summary>
            private void LoadData(ref Row[] rows, int offset, int count)
            {
                var req = new RaportMobilnyZapytanieDTO
                {
                    Paczka = m_packageName,
                    Raport = m_reportName,
                    SzablonID = m_templateId,
                    Strona = new PorcjaListyDTO { Indeks = offset, LiczbaRekordow = count },
                    Argumenty = m_arguments?
                        .Where(x => !string.IsNullOrEmpty(x.ValueText))
                        .Select(x => new KluczWartoscDTO { Klucz = x.Name, Wartosc = x.ValueText })
                        .ToArray(),
                    TekstWyszukiwany = m_searchText
                };

                var res = ProfileManager.Instance.Api.VendoUserContext.InterfejsyRaporty.WynikMobilny(req);

                // The first response decides the array length. Later windows write into the
                // existing array.
                if (m_rows == null)
                {
                    m_rows = new Row[res.Dane.LiczbaWszystkichRekordow];
                }

                var i = offset;

                var recordsLength = ((object[][])res.Dane.Rekordy).GetLength(0);
                var elementsLength = m_viewDefinition.Elementy.Length;

                // When each record has one more column than there are view elements, the extra
                // leading column is the key and element values start at index 1. When the widths
                // are equal, element values are read from index 0. In both cases data[0] is used
                // as the row key.
                bool other = recordsLength > 0 && elementsLength + 1 == ((object[][])res.Dane.Rekordy)[0].Length;

                for (int row = 0; row < recordsLength; row++)
                {
                    var data = ((object[][])res.Dane.Rekordy)[row];
                    var rowObj = InitializeRow(row + i, data[0]);

                    for (int element = 0; element < elementsLength; element++)
                    {
                        var definition = m_viewDefinition.Elementy[element];

                        // Each view element has its own cell in the row's Wiersz × Kolumna grid,
                        // so the grid keeps the same layout as the item template.
                        rowObj.Properties[definition.Wiersz, definition.Kolumna] = data[other ? element + 1 : element];
                    }
                }
            }

            /// <summary>
            /// Reuses an existing Row at the index, so refetching a window keeps row identity and
            /// overwrites only its cells. It assumes m_rows is already allocated and the index is
            /// within it.
            /// </summary>
            protected Row InitializeRow(int index, object key)
            {
                var element = m_rows[index];

                if (element == null)
                {
                    element = m_rows[index] = new Row(this, index, key)
                    {
                        Properties = new object[m_viewDefinition.Wiersze.Length, m_viewDefinition.Kolumny.Length]
                    };
                }

                return element;
            }

            public object GetProperty(int rowIndex, int propertyRowIndex, int propertyColumnIndex)
            {
                // Monitor locks can be re-entered, so the nested lock taken in PrepareData does
                // not block this thread.
                lock (m_locker) // a list's load (Refresh, then PrepareData) may run beside this read
                {
                    PrepareData(rowIndex);
                    return m_rows[rowIndex].Properties[propertyRowIndex, propertyColumnIndex];
                }
            }

            /// <summary>
            /// Finds the first view element whose KolumnaID equals the name. When there is no match
            /// it returns (-1, -1) instead of throwing.
            /// </summary>
            public (int rowIndex, int columnIndex) GetPropertyIndex(string propertyName)
            {
                Guard.ArgumentNotNullOrEmpty(propertyName, nameof(propertyName));

                var property = m_viewDefinition.Elementy.FirstOrDefault(x => x.KolumnaID == propertyName);

                if (property == null)
                {
                    return (-1, -1);
                }

                return (property.Wiersz, property.Kolumna);
            }
            #endregion

            #region IList

            public bool Contains(IReportDataSourceRecord dataSourceRecord)
            {
                return IndexOf(dataSourceRecord) >= 0;
            }

            /// <summary>
            /// Identity-based: a record is found only if it is a Row from this source's current
            /// cache at its own index. Rows from an older source, or from before a Refresh, return
            /// -1.
            /// </summary>
            public int IndexOf(IReportDataSourceRecord dataSourceRecord)
            {
                if (dataSourceRecord is Row row)
                {
                    var rowIndex = row.Index;
                    if (m_rows != null && rowIndex < m_rows.Length && m_rows[rowIndex] == dataSourceRecord)
                    {
                        return rowIndex;
                    }
                }

                return -1;
            }

            /// <summary>
            /// Reading Count triggers the first-page fetch if nothing is loaded yet.
            /// </summary>
            public int Count => RowCount;
            bool IList.IsReadOnly => true;
            bool ICollection<IReportDataSourceRecord>.IsReadOnly => true;
            bool ICollection.IsSynchronized => false;
            /// <summary>
            /// Returns null and reports no synchronization. Callers cannot lock on this collection;
            /// the source relies on its own private m_locker instead.
            /// </summary>
            object ICollection.SyncRoot => null;
            bool IList.IsFixedSize => true;

            object IList.this[int index]
            {
                get => this[index];
                set => throw new NotSupportedException();
            }

            IReportDataSourceRecord IList<IReportDataSourceRecord>.this[int index]
            {
                get => this[index];
                set => throw new NotSupportedException();
            }

            bool IList.Contains(object value) => Contains(value as IReportDataSourceRecord);
            int IList.IndexOf(object value) => IndexOf(value as IReportDataSourceRecord);
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();


            public IEnumerator<IReportDataSourceRecord> GetEnumerator()
            {
                return new RowEnumerator(this);
            }

            /// <summary>
            /// The list is read-only. Every copy and mutation member throws NotSupportedException.
            /// </summary>
            void ICollection.CopyTo(Array array, int index) => throw new NotSupportedException();
            void ICollection<IReportDataSourceRecord>.CopyTo(IReportDataSourceRecord[] array, int arrayIndex) => throw new NotSupportedException();
            void ICollection<IReportDataSourceRecord>.Add(IReportDataSourceRecord item) => throw new NotSupportedException();
            int IList.Add(object value) => throw new NotSupportedException();
            void IList.Insert(int index, object value) => throw new NotSupportedException();
            void IList<IReportDataSourceRecord>.Insert(int index, IReportDataSourceRecord item) => throw new NotSupportedException();
            void IList<IReportDataSourceRecord>.RemoveAt(int index) => throw new NotSupportedException();
            void ICollection<IReportDataSourceRecord>.Clear() => throw new NotSupportedException();
            bool ICollection<IReportDataSourceRecord>.Remove(IReportDataSourceRecord item) => throw new NotSupportedException();
            void IList.Remove(object value) => throw new NotSupportedException();
            void IList.RemoveAt(int index) => throw new NotSupportedException();
            void IList.Clear() => throw new NotSupportedException();
            #endregion

            #region Private
            /// <summary>
            /// One report record. Index is its position in the owning source, Key is the record's
            /// first column, and Properties is the cell grid laid out like the view.
            /// </summary>
            protected sealed class Row : IReportDataSourceRecord
            {
                public ReportDataSource DataSource { get; }
                public int Index { get; }
                public object Key { get; }

                public object[,] Properties;

                public Row(ReportDataSource owner, int index, object key)
                {
                    this.DataSource = owner;
                    this.Index = index;
                    this.Key = key;
                }
            }

            /// <summary>
            /// Walks positions 0 to RowCount−1. Each Current read goes through the indexer, so
            /// enumerating may fetch further pages from the server.
            /// </summary>
            private class RowEnumerator : IEnumerator<IReportDataSourceRecord>
            {
                private readonly ReportDataSource m_source;
                private int m_index = -1;

                public RowEnumerator(ReportDataSource source)
                {
                    m_source = source;
                }

                object IEnumerator.Current => m_source[m_index];
                public IReportDataSourceRecord Current => m_source[m_index];

                public bool MoveNext()
                {
                    m_index++;
                    // RowCount is re-read on every step, so a Refresh during enumeration refetches
                    // the first page.
                    return m_index < m_source.RowCount;
                }

                public void Reset()
                {
                    m_index = -1;
                }

                public void Dispose()
                {
                }
            }
            #endregion

            /// <summary>
            /// Loads the first page when needed and returns the server's total record count, not
            /// just the number of rows fetched so far.
            /// </summary>
            public int RowCount
            {
                get
                {
                    lock (m_locker)
                    {
                        PrepareData();
                        return m_rows.Length;
                    }
                }
            }

            /// <summary>
            /// Fetches the page around rowIndex when its slot is still null, then returns the
            /// cached Row.
            /// </summary>
            public IReportDataSourceRecord this[int rowIndex]
            {
                get
                {
                    lock (m_locker)
                    {
                        PrepareData(rowIndex);
                        return m_rows[rowIndex];
                    }
                }
            }

            /// <summary>
            /// Resolves the element name to its grid cell. An unknown name throws ArgumentException
            /// instead of the (-1, -1) that GetPropertyIndex returns.
            /// </summary>
            public object this[int rowIndex, string propertyFullName]
            {
                get
                {
                    var (propertyRowIndex, propertyColumnIndex) = GetPropertyIndex(propertyFullName);

                    if (propertyRowIndex == -1 || propertyColumnIndex == -1)
                    {
                        throw new ArgumentException($"Property with full name \"{propertyFullName}\" not found.", nameof(propertyFullName));
                    }

                    return this[rowIndex, propertyRowIndex, propertyColumnIndex];
                }
            }

            /// <summary>
            /// Checks the cell coordinates against the view's row and column counts, then reads
            /// through GetProperty, which may fetch the row's page.
            /// </summary>
            public object this[int rowIndex, int propertyRowIndex, int propertyColumnIndex]
            {
                get
                {
                    Guard.ArgumentIndexInRange(propertyRowIndex, nameof(propertyRowIndex), m_viewDefinition.Wiersze.Length);
                    Guard.ArgumentIndexInRange(propertyColumnIndex, nameof(propertyColumnIndex), m_viewDefinition.Kolumny.Length);

                    return GetProperty(rowIndex, propertyRowIndex, propertyColumnIndex);
                }
            }
        }

        /// <summary>
        /// What a list item exposes to cell getters: the owning source and the index needed to read
        /// its values back, plus the record key.
        /// </summary>
        public interface IReportDataSourceRecord
        {
            ReportDataSource DataSource { get; }
            object Key { get; }
            int Index { get; }
        }
        #endregion

        #region UI

        /// <summary>
        /// The view and the shared command list form one section model handed to the UI framework.
        /// </summary>
        UISectionModel IUICustomModelViewProvider.CreateViewModel()
        {
            return new UISectionModel
            {
                View = CreateViewModelCore(),
                Commands = Commands.Cast<UIElementCommandBase>().ToList()
            };
        }

        /// <summary>
        /// Starts from the default manager for ReportVM and registers every command from Commands,
        /// including the no-op Enter command.
        /// </summary>
        IUICommandManager ICustomUICommandManagerProvider.GetUICommandManager(Type modelType)
        {
            var commandManager = UICommandManagerProvider.GetDefaultUICommandManager(this, typeof(ReportVM));

            foreach (var command in this.Commands)
            {
                commandManager.RegisterCommand(command.Command);
            }

            return commandManager;
        }

        /// <summary>
        /// A single-column grid: an auto-height row for the search bar and a star row that gives
        /// the list the remaining height.
        /// </summary>
        private UIVisualModel CreateViewModelCore()
        {
            // root
            var rootLayout = new UIGridLayoutModel
            {
                RowDefinitions =
                {
                    new UIGridLayoutModel.RowDefinition(GridUnitType.Auto),
                    new UIGridLayoutModel.RowDefinition(GridUnitType.Star),
                },
                ColumnDefinitions =
                {
                    new UIGridLayoutModel.ColumnDefinition(GridUnitType.Star),
                }
            };

            // Bound by member name to SearchText, so typing goes through its debounced setter.
            var searchbar = new UISearchBarModel { TextMember = ReflectionMemberDescriptor.CreateDataDescriptor(GetType(), nameof(SearchText)) };

            rootLayout.Children.Add(new UIGridLayoutModel.Child(searchbar, 0, 0));
            rootLayout.Children.Add(new UIGridLayoutModel.Child(CreateListViewComponent(), 1, 0));

            return rootLayout;
        }

        /// <summary>
        /// The item template is a grid built from the report's view rows and columns. Each view
        /// element becomes a label at its row and column with its spans. The list control is bound
        /// to DataSource, FocusedRow and SelectedRows.
        /// </summary>
        private UIViewModel CreateListViewComponent()
        {
            var dataSource = new UIGridLayoutModel();

            dataSource.RowDefinitions.AddRange(Definition.Widok.Wiersze.Select(x =>
                (GridLength)new UIGridLayoutModel.RowDefinition(GetGridUnitType(x.Typ), x.Wartosc)));

            dataSource.ColumnDefinitions.AddRange(Definition.Widok.Kolumny.Select(x =>
                (GridLength)new UIGridLayoutModel.ColumnDefinition(GetGridUnitType(x.Typ), x.Wartosc)));

            foreach (var part in Definition.Widok.Elementy)
            {
                var child = new UIGridLayoutModel.Child(CreateColumnView(part.KolumnaID, part.CzcionkaNazwa, part.CzcionkaKolor, part.TekstDomyslny, GetLayoutAlignment(part.WyrownaniePionowe),
                    GetLayoutAlignment(part.WyrownaniePoziome)), part.Wiersz, part.Kolumna)
                {
                    ColumnSpan = part.KolumnaRozpietosc,
                    RowSpan = part.WierszRozpietosc,
                };

                dataSource.Children.Add(child);
            }

            var control_list = new UIDataControlModel();
            control_list.AutoSize = false;
            control_list.VerticalOptions = LayoutOptions.Fill;
            control_list.HorizontalOptions = LayoutOptions.Fill;
            control_list.DataMember = ReflectionMemberDescriptor.CreateDataDescriptor(GetType(), nameof(DataSource));


            control_list.ControlSettings = new UIListControlSettings
            {
                FocusedRowMember = ReflectionMemberDescriptor.CreateDataDescriptor(GetType(),
                    nameof(FocusedRow)),
                SelectedRowsMember = ReflectionMemberDescriptor.CreateDataDescriptor(GetType(),
                    nameof(SelectedRows)),
                ViewType = UIListViewType.FlexList,
                ItemTemplate = new UISectionModel() { View = dataSource },
                EnterCommand = new UIElementCommand { CommandName = "Enter" },
                ReadOnly = true,
                Editable = false,
                ShowMenu = false,
                ShowFind = false,
                SelectMode = UIListSelectMode.Row,
            };

            return control_list;
        }

        /// <summary>
        /// Builds a label whose text is read from each list record through a delegate member. The
        /// cell lookup is resolved from columnFullPath and cached in the closure.
        /// </summary>
        internal static UIViewModel CreateColumnView(string columnFullPath, string fontStyleName, VendoColorName textColorStyleName, string defaultText, LayoutAlignment verticalAlignment, LayoutAlignment horizontalAlignment)
        {
            ReportDataSource columnIndexDataType = null;
            int propertyRowIndex = -1;
            int propertyColumnIndex = -1;

            // function to get text
            Func<object, string> getTextRaw;

            // returns value from a DS
            getTextRaw = x =>
            {
                var record = (IReportDataSourceRecord)x;

                // Resolves the cell position again whenever the record comes from a different
                // source than last time, for example after a search or filter rebuilds DataSource.
                // Otherwise the cached indexes are reused for every row.
                if (propertyColumnIndex == -1 || propertyRowIndex == -1 || columnIndexDataType != record.DataSource)
                {
                    columnIndexDataType = record.DataSource;
                    (propertyRowIndex, propertyColumnIndex) = columnIndexDataType.GetPropertyIndex(columnFullPath);

                    if (propertyRowIndex == -1 || propertyColumnIndex == -1)
                    {
                        // When the element name is missing from the view, the raw text is null for
                        // that record.
                        return null;
                    }
                }

                var ds = record.DataSource;
                var v = ds.GetProperty(record.Index, propertyRowIndex, propertyColumnIndex);

                return v?.ToString();
            };

            // default text support
            if (!string.IsNullOrEmpty(defaultText))
            {
                var getTextRaw_previous = getTextRaw;
                // Wraps the previous getter so its value and defaultText both go through
                // DataHelper.FirstNotNullOrEmpty.
                getTextRaw = x => DataHelper.FirstNotNullOrEmpty(getTextRaw_previous(x), defaultText);
            }

            // create member
            var labelText = new DelegateDataMemberDescriptor(typeof(IReportDataSourceRecord), typeof(string), $"Text_{columnFullPath}", getTextRaw);

            // style
            if (!FenraNix.UI.UIFont.TryParse(fontStyleName, out var font) || font.IsDefault)
            {
                // Body1Font is used when the font name cannot be parsed or parses to the default
                // font.
                font = UIStyleManager.Body1Font;
            }

            var view = new UILabelModel
            {
                Text = new UIElementDisplay { TextMember = labelText },
                Style = new UIElementStyle
                {
                    Font = font,
                    Color = ViewProcedureUIHelper.GetColor(textColorStyleName)
                },
                VerticalOptions = verticalAlignment,
                HorizontalOptions = horizontalAlignment,
            };

            return view;
        }

        /// <summary>
        /// Maps the definition's sizing kinds to absolute, auto and star. Any other value throws
        /// NotSupportedException, which stops the item template from being built.
        /// </summary>
        private GridUnitType GetGridUnitType(RaportMobilnyDefinicjaWidokPolozenieTyp type)
        {
            switch (type)
            {
                case RaportMobilnyDefinicjaWidokPolozenieTyp.Bezwzgledny: return GridUnitType.Absolute;
                case RaportMobilnyDefinicjaWidokPolozenieTyp.Automatyczny: return GridUnitType.Auto;
                case RaportMobilnyDefinicjaWidokPolozenieTyp.Gwiazdka: return GridUnitType.Star;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Maps start, centre, end and fill. Any other value throws NotSupportedException while the
        /// label is created.
        /// </summary>
        internal static LayoutAlignment GetLayoutAlignment(RaportMobilnyDefinicjaWidokElementWyrownanie type)
        {
            switch (type)
            {
                case RaportMobilnyDefinicjaWidokElementWyrownanie.Poczatek: return LayoutAlignment.Start;
                case RaportMobilnyDefinicjaWidokElementWyrownanie.Srodek: return LayoutAlignment.Center;
                case RaportMobilnyDefinicjaWidokElementWyrownanie.Koniec: return LayoutAlignment.End;
                case RaportMobilnyDefinicjaWidokElementWyrownanie.Wypelnienie: return LayoutAlignment.Fill;
                default:
                    throw new NotSupportedException();
            }
        }

        protected virtual UIElementCommand[] CreateCommands()
        {
            // Exists only when the report has filters.
            var reportEditCommand = m_filtersView != null ? new UIDelegateCommand<ReportVM>("ShowFilter", "Filtry", x =>
            {
                // When the dialog closes, non-null filter values are stored under the filter's key
                // as a name-to-text dictionary. The source is then dropped so the list reloads
                // with the new arguments.
                VendoUIManager.ShowDialog(m_filtersView, null, y =>
                {
                    var arguments = m_filtersView.Arguments?.ToDictionary(z => z.Name, z => z.ValueText);

                    if (arguments != null)
                    {
                        UnitOfWork.Instance.SettingRepository.SetValue(m_filtersView.Key, arguments);
                    }

                    this._dataSource = null;
                    CallPropertyChanged(nameof(DataSource));
                });
            })
            {
                Image = AppIcons.Filter,
            } : null;

            // Does nothing. It exists so the list's Enter command name has a registered command.
            var enterCommand = new UIDelegateCommand<ReportVM>("Enter", "Enter", x => { });

            var shortucCommand = new UIDelegateCommand<ReportVM>("CreateShortcut", "Dodaj do ulubionych", x => CardManager.ShowCreateApplicationShortcutCard(x));

            var printCommand = new UIDelegateCommand<ReportVM>("Print", "Drukuj", x =>
            {
                // The lambdas are evaluated when printing, so the print uses the search text and
                // filter arguments current at that moment.
                var printSource = new ReportPrintSource(Definition, () => SearchText, () => m_filtersView?.Arguments);
                printSource.Print();
            })
            {
                Image = AppIcons.Print
            };

            IList<UIElementCommand> commands = new List<UIElementCommand>
            {
                new UIElementCommand { Command = enterCommand, CommandName = enterCommand.Name, IsPrimary = false, IsMenuElement = false},
                new UIElementCommand { Command = shortucCommand, CommandName = shortucCommand.Name, IsPrimary = true, IsMenuElement = true},
                new UIElementCommand { Command = printCommand, CommandName = printCommand.Name, IsPrimary = true, IsMenuElement = false},
            };

            if (reportEditCommand != null)
            {
                // Inserted at index 1, which puts the order at Enter, Filter, Shortcut, Print.
                commands.Insert(1, new UIElementCommand { Command = reportEditCommand, CommandName = reportEditCommand.Name, IsPrimary = true, IsMenuElement = false });
            }

            return commands.ToArray();
        }

        #endregion

        #region Private

        private ReportDataSource _dataSource;
        private IReportDataSourceRecord _focusedRow;
        private IList _selectedRows;

        private CancellationTokenSource m_searchTokenSource;
        private string _searchText;

        private readonly ReportFilterVM m_filtersView;

        protected override void AddAddressArguments(IDictionary<string, string> arguments)
        {
            // Adds the report template id to the page's address arguments under "id".
            arguments.Add("id", Definition.Raport.SzablonID.ToString());
        }

        #endregion
    }
}
