/*
 * Binds a collection of window models to a dock pages control. Each readable item becomes a
 * document page, or a dock panel when the manager supports panels, and each element is registered
 * as a section with the section controller. Paired forward and reverse dictionaries link items to
 * elements. RecreateWindows reconciles them with the source by creating missing elements at their
 * list position and closing ones no longer listed. Until the manager is initialized and a source
 * is set, ActiveWindow, ActivePanel and Layout are only stored, and OnInitialized replays them
 * after the first build. Closing an element in the UI also removes its item from a writable source
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    internal class BindingWorkspaceControl : IVisualControl, IControlWithDynamicSections, IControlWithSectionController, IControlWithLayoutState, IControlWithCleanupBindings, IControlWithRefreshItems
    {
        /// <summary>
        /// Maps a source item to its page and the section node id returned on registration;
        /// _documentToItemMap is the reverse, and both are always updated together.
        /// </summary>
        private readonly Dictionary<object, (IDockElement Control, object NodeId)> _itemToDocumentMap = new Dictionary<object, (IDockElement Control, object NodeId)>();
        private readonly Dictionary<IDockElement, object> _documentToItemMap = new Dictionary<IDockElement, object>();
        /// <summary>
        /// Panel counterparts of the two document maps, kept in step the same way.
        /// </summary>
        private readonly Dictionary<object, (IDockElement Control, object NodeId)> _itemToPanelMap = new Dictionary<object, (IDockElement Control, object NodeId)>();
        private readonly Dictionary<IDockElement, object> _panelToItemMap = new Dictionary<IDockElement, object>();
        private ISectionController? _sectionController;
        private IEnumerable? _windowsSource;
        /// <summary>
        /// Member accessors evaluated on each window model; an empty accessor makes the GetWindow
        /// helpers below fall back to their defaults.
        /// </summary>
        private MemberDelegateCache _windowIdMember;
        private MemberDelegateCache _isPanelMember;
        private MemberDelegateCache _viewMember;
        private MemberDelegateCache _canReadMember;
        /// <summary>
        /// Holds the layout only until population; after that Layout reads and writes the manager
        /// directly.
        /// </summary>
        private object? _layout;
        /// <summary>
        /// True between the manager's ActivePageChanging and ActivePageChanged events; while it is
        /// set, RefreshItems does not rebuild and RecreateDocuments does not re-activate a page.
        /// </summary>
        private bool _isActiveWindowChanging;
        private object? _activeWindow;
        private object? _activePanel;

        public IControlVisualController VisualController => ManagerControl.VisualController;
        private IDockPagesControl ManagerControl { get; }
        private IDockManagerControl? FullManagerControl => ManagerControl as IDockManagerControl;
        public string? SectionRootId { get; set; }
        public ISectionController? SectionController
        {
            get => _sectionController;
            set
            {
                // An equal value is ignored; a new one is also handed to the manager when it
                // accepts a section controller.
                if (!Equals(_sectionController, value))
                {
                    _sectionController = value;
                    if (ManagerControl is IControlWithSectionController c)
                        c.SectionController = value;
                }
            }
        }
        public IEnumerable? WindowsSource
        {
            get => _windowsSource;
            set
            {
                if (!ReferenceEquals(_windowsSource, value))
                {
                    // Captured before the swap. If a source was already shown, the windows are
                    // rebuilt for the new one. If this assignment first makes the control
                    // populated, OnInitialized runs instead, so stored active items and layout are
                    // applied.
                    var recreateAfter = IsInitializedAndPopulated;

                    if (_windowsSource is not null)
                        UnsubscribeWindowsChanges();
                    _windowsSource = value;
                    if (_windowsSource is not null)
                        SubscribeWindowsChanges();

                    if (recreateAfter)
                        RecreateWindows();
                    else if (IsInitializedAndPopulated)
                        OnInitialized(this, EventArgs.Empty);
                }
            }
        }
        public object? ActiveWindow
        {
            get => _activeWindow;
            set
            {
                // Null is ignored; the field is cleared only by the manager's page events or by
                // the active document closing.
                if (value is null)
                    return;

                // Before population the value is only stored for OnInitialized to apply.
                if (!IsInitializedAndPopulated)
                    _activeWindow = value;

                else if (!ReferenceEquals(_activeWindow, value))
                {
                    // A null Control means the item has no page. An item that is still in the
                    // source without a page, such as a panel item, is accepted as active without
                    // activating anything.
                    var document = _itemToDocumentMap.TryGetValueDefault(value).Control;
                    if (document is not null)
                    {
                        _activeWindow = value;
                        document.Activate();
                    }

                    else if (WindowsSource?.Cast<object?>().Contains(value) == true)
                        _activeWindow = value;
                }
            }
        }
        public object? ActivePanel
        {
            get => _activePanel;
            set
            {
                if (value is null)
                    return;

                if (!IsInitializedAndPopulated)
                    _activePanel = value;

                else if (!ReferenceEquals(_activePanel, value))
                {
                    // Unlike ActiveWindow, an item without a panel is not stored at all.
                    var panel = _itemToPanelMap.TryGetValueDefault(value).Control;
                    if (panel is not null)
                    {
                        _activePanel = value;
                        panel.Activate();
                    }
                }
            }
        }

        public string? WindowIdMember
        {
            get => _windowIdMember.MemberName;
            set => _windowIdMember = new MemberDelegateCache(value);
        }
        public string? IsPanelMember
        {
            get => _isPanelMember.MemberName;
            set => _isPanelMember = new MemberDelegateCache(value);
        }
        public string? ViewMember
        {
            get => _viewMember.MemberName;
            set => _viewMember = new MemberDelegateCache(value);
        }
        public string? CanReadMember
        {
            get => _canReadMember.MemberName;
            set => _canReadMember = new MemberDelegateCache(value);
        }
        public object? Layout
        {
            // Before population the stored value is returned, even if the manager already has a
            // layout.
            get => IsInitializedAndPopulated ? (ManagerControl as IControlWithLayoutState)?.Layout : _layout;
            set
            {
                if (IsInitializedAndPopulated)
                {
                    if (ManagerControl is IControlWithLayoutState c)
                        c.Layout = value;
                }
                else
                    _layout = value;
            }
        }

        public bool IsInitialized { get; private set; }
        /// <summary>
        /// Most operations wait for both the manager's initialization and a non-null windows
        /// source.
        /// </summary>
        private bool IsInitializedAndPopulated => IsInitialized && WindowsSource is not null;

        public bool AllowClose
        {
            get => ManagerControl.AllowPageClose;
            set => ManagerControl.AllowPageClose = value;
        }
        public bool ViewLocked
        {
            get => FullManagerControl?.ViewLocked ?? false;
            set
            {
                if (FullManagerControl is not null)
                    FullManagerControl.ViewLocked = value;
            }
        }
        public event EventHandler? ActiveWindowChanged;
        public event EventHandler? ActivePanelChanged;

        public BindingWorkspaceControl(IDockPagesControl managerControl, UIWorkspaceViewType viewType)
        {
            ManagerControl = managerControl ?? throw new ArgumentNullException(nameof(managerControl));
            ManagerControl.ActivePageChanging += OnActivePageChanging;
            ManagerControl.ActivePageChanged += OnActivePageChanged;
            if (FullManagerControl is not null)
            {
                // The Form view type maps to tabbed docking, and every other view type to MDI.
                FullManagerControl.ViewType = viewType == UIWorkspaceViewType.Form ? DockViewType.Tabbed : DockViewType.Mdi;
                FullManagerControl.ActivePanelChanged += OnActivePanelChanged;
            }

            // A manager that initializes late triggers OnInitialized through its event. Any other
            // manager counts as initialized at once, and the first build then happens when
            // WindowsSource is set.
            if (ManagerControl is IControlWithDelayInit c && !c.IsInitialized)
                c.Initialized += OnInitialized;
            else
                IsInitialized = true;
        }

        private void OnInitialized(object sender, EventArgs e)
        {
            IsInitialized = true;

            ((ManagerControl as IControlWithBatchUpdate))?.BeginUpdate();
            try
            {
                // The stored values are taken and the fields cleared before rebuilding, so the
                // ReferenceEquals checks in the setters below see a change and take the populated
                // path. Layout is applied once the elements exist, then the active window and
                // panel.
                var activeWindow = _activeWindow;
                var activePanel = _activePanel;
                var layout = _layout;
                _activeWindow = null;
                _activePanel = null;
                _layout = null;

                RecreateWindows();

                if (layout is not null && ManagerControl is IControlWithLayoutState layoutState)
                    layoutState.Layout = layout;
                if (activeWindow is not null)
                    ActiveWindow = activeWindow;
                if (activePanel is not null)
                    ActivePanel = activePanel;
            }
            finally
            {
                ((ManagerControl as IControlWithBatchUpdate))?.EndUpdate();
            }

            // Raised once after initialization, whether or not a window became active.
            ActiveWindowChanged?.Invoke(this, EventArgs.Empty);
        }
        private void SubscribeWindowsChanges()
        {
            // Without a section controller nothing is subscribed, so SectionController must be
            // assigned before WindowsSource for collection changes to trigger rebuilds.
            if (SectionController is null)
                return;
            if (_windowsSource is INotifyCollectionChanged n)
                n.CollectionChanged += OnWindowsCollectionChanged;
            if (_windowsSource is IDataSourceWithLayout c)
                c.CurrentLayoutProvider = () => Layout;
        }
        private void UnsubscribeWindowsChanges()
        {
            if (_windowsSource is INotifyCollectionChanged n)
                n.CollectionChanged -= OnWindowsCollectionChanged;
            if (_windowsSource is IDataSourceWithLayout c)
                c.CurrentLayoutProvider = null;
        }
        private void OnWindowsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RecreateWindows();
        public void RefreshItems()
        {
            // Skipped while a page switch is in progress.
            if (!_isActiveWindowChanging)
                RecreateWindows();
        }
        private void RecreateWindows()
        {
            // Nothing is built without a section controller, because every element is registered
            // as a section, or before the manager is initialized.
            if (SectionController is null || !IsInitialized)
                return;

            IList<object?>? documentItems = null;
            IList<object?>? panelItems = null;

            if (_windowsSource is not null)
                foreach (var window in _windowsSource)
                {
                    // Null and unreadable items are left out of both lists, so the removal passes
                    // close any elements they already had. Panel items are dropped when the
                    // manager cannot host panels.
                    if (window is null)
                        continue;

                    if (!GetWindowCanRead(window))
                        continue;

                    if (!GetWindowIsPanel(window))
                    {
                        documentItems ??= new List<object?>();
                        documentItems.Add(window);
                    }
                    else
                    {
                        if (FullManagerControl is null)
                            continue;
                        panelItems ??= new List<object?>();
                        panelItems.Add(window);
                    }
                }

            var updateBegan = false;
            // The batch update begins lazily on the first real change, so a rebuild that finds
            // everything in place makes no BeginUpdate or EndUpdate call; updateBegan pairs
            // EndUpdate with exactly one BeginUpdate.
            void tryBeginUpdateAction()
            {
                if (!updateBegan)
                {
                    (ManagerControl as IControlWithBatchUpdate)?.BeginUpdate();
                    updateBegan = true;
                }
            };

            try
            {
                RecreateDocuments(documentItems ?? Array.Empty<object>(), tryBeginUpdateAction);
                RecreatePanels(panelItems ?? Array.Empty<object>(), tryBeginUpdateAction);

                // A layout queued on the source is applied once, after the elements it refers to
                // exist, and is then cleared.
                if (_windowsSource is IDataSourceWithLayout c && c.PendingLayout is { } pendingLayout)
                {
                    c.PendingLayout = null;
                    if (ManagerControl is IControlWithLayoutState l)
                        l.Layout = pendingLayout;
                }
            }
            finally
            {
                if (updateBegan)
                    (ManagerControl as IControlWithBatchUpdate)?.EndUpdate();
            }
        }

        /// <summary>
        /// Null when no id member is configured or its value is null; otherwise the value's string
        /// form.
        /// </summary>
        private string? GetWindowId(object windowModel) => _windowIdMember.IsEmpty ? null : _windowIdMember[windowModel]?.ToString();
        private object? GetWindowViewModel(object windowModel) => _viewMember.IsEmpty ? windowModel : _viewMember[windowModel];
        /// <summary>
        /// Only an explicit false hides an item, so null or non-bool values count as readable;
        /// likewise only an explicit true marks a panel.
        /// </summary>
        private bool GetWindowCanRead(object windowModel) => _canReadMember.IsEmpty ? true : ((_canReadMember[windowModel] as bool?) != false);
        private bool GetWindowIsPanel(object windowModel) => _isPanelMember.IsEmpty ? false : ((_isPanelMember[windowModel] as bool?) == true);

        /// <summary>
        /// Stops listening and drops the source without closing existing pages or sections.
        /// </summary>
        void IControlWithCleanupBindings.CleanupBindings()
        {
            UnsubscribeWindowsChanges();

            _windowsSource = null;
        }

        private void RecreateDocuments(IList<object> items, Action tryBeginUpdateAction)
        {
            // A new page is inserted at its item's index among the document items. For items [A,
            // C] with only A shown, C goes in at index 1. Existing pages are not moved; only their
            // captions are refreshed from ToString.
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (!_itemToDocumentMap.TryGetValue(item, out var map))
                {
                    tryBeginUpdateAction();

                    var id = GetWindowId(item);
                    var model = GetWindowViewModel(item);

                    var document = ManagerControl.CreatePage(id);
                    document.Caption = item.ToString();
                    RegisterDocument(document);

                    // SectionRootId must already be set. The returned node id is kept so the
                    // section can be unregistered when the page is removed.
                    var nodeId = SectionController.RegisterSection(SectionRootId!, document: document, controlId: document.Id, model);
                    _itemToDocumentMap[item] = map = (document, nodeId);
                    _documentToItemMap[document] = item;
                    ManagerControl.Pages.Insert(i, document);
                }

                map.Control.Caption = item.ToString();
            }

            // After the loop every listed item has a page, so a larger map means stale entries
            // remain; otherwise the removal scan is skipped.
            if (items.Count < _itemToDocumentMap.Count)
            {
                tryBeginUpdateAction();
                var removeItems = _itemToDocumentMap.Keys.Where(x => !items.Contains(x)).ToList();
                foreach (var removeItem in removeItems)
                    RemoveDocument(removeItem);
            }

            // Check active
            if (!_isActiveWindowChanging)
            {
                // The stored active window is re-activated when the manager's active page differs
                // from it. With no stored window and no active page, the first page is activated.
                if (ActiveWindow is not null &&
                    (ManagerControl.ActivePage is null || ActiveWindow != _documentToItemMap.TryGetValueDefault(ManagerControl.ActivePage)))
                {
                    if (_itemToDocumentMap.TryGetValueDefault(ActiveWindow!).Item1 is { } nv)
                        nv.Activate();
                }
                else if (ManagerControl.ActivePage is null && ManagerControl.Pages.Count > 0)
                    ManagerControl.Pages[0].Activate();
            }
        }
        private void RemoveDocument(object item)
        {
            // The maps and the Closed handler are detached before Close, so OnDocumentClosed does
            // not react to this programmatic close; the section is unregistered last.
            var (document, nodeId) = _itemToDocumentMap.TryGetValueDefault(item);
            if (document is null)
                return;

            _itemToDocumentMap.Remove(item);
            _documentToItemMap.Remove(document);
            UnregisterDocument(document);

            document.Close();
            SectionController?.UnregisterSection(nodeId);
        }
        private void RegisterDocument(IDockElement document) => document.Closed += OnDocumentClosed;
        private void UnregisterDocument(IDockElement document) => document.Closed -= OnDocumentClosed;
        private void OnActivePageChanging(object sender, EventArgs e)
        {
            _isActiveWindowChanging = true;
        }
        private void OnActivePageChanged(object sender, EventArgs e)
        {
            _isActiveWindowChanging = false;
            // A page not created here, or no page at all, maps to null; the event fires only when
            // the mapped item actually changes.
            var activeWindow = ManagerControl.ActivePage is not null ? _documentToItemMap.TryGetValueDefault(ManagerControl.ActivePage) : null;
            if (!ReferenceEquals(_activeWindow, activeWindow))
            {
                _activeWindow = activeWindow;
                ActiveWindowChanged?.Invoke(this, e);
            }
        }
        private void OnDocumentClosed(object sender, EventArgs e)
        {
            var document = (IDockElement)sender;
            var item = _documentToItemMap.TryGetValueDefault(document);
            if (item is null)
                return;

            // For a writable, resizable list, notifications are suspended during the removal so it
            // does not trigger a full rebuild; finally restores them, and the layout provider,
            // even if removal throws.
            if (WindowsSource is IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                UnsubscribeWindowsChanges();
                try
                {
                    RemoveDocument(item);
                    list.Remove(item);
                }
                finally
                {
                    SubscribeWindowsChanges();
                }
            }
            else
                RemoveDocument(item);

            // Closing the active window clears it and raises ActiveWindowChanged; closing another
            // window raises nothing.
            if (ReferenceEquals(_activeWindow, item))
            {
                _activeWindow = null;
                ActiveWindowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Follows RecreateDocuments for panels but has no active-element check, and does nothing
        /// when the manager cannot host panels.
        /// </summary>
        private void RecreatePanels(IList<object> items, Action tryBeginUpdateAction)
        {
            var manager = FullManagerControl;
            if (manager is null)
                return;

            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (!_itemToPanelMap.TryGetValue(item, out var map))
                {
                    tryBeginUpdateAction();

                    var id = GetWindowId(item);
                    var model = GetWindowViewModel(item);

                    var panel = manager.CreatePanel(id);
                    RegisterPanel(panel);

                    var nodeId = SectionController.RegisterSection(SectionRootId!, document: panel, controlId: panel.Id, model);
                    _itemToPanelMap[item] = map = (panel, nodeId);
                    _panelToItemMap[panel] = item;

                    // Unlike documents, the caption is set only after insertion, by the line below
                    // the block.
                    manager.Panels.Insert(i, panel);
                }

                map.Control.Caption = item.ToString();
            }

            if (items.Count < _itemToPanelMap.Count)
            {
                tryBeginUpdateAction();
                var removeItems = _itemToPanelMap.Keys.Where(x => !items.Contains(x)).ToList();
                foreach (var removeItem in removeItems)
                    RemovePanel(removeItem);
            }
        }
        private void RemovePanel(object item)
        {
            var (panel, nodeId) = _itemToPanelMap.TryGetValueDefault(item);
            if (panel is null)
                return;

            _itemToPanelMap.Remove(item);
            _panelToItemMap.Remove(panel);
            UnregisterPanel(panel);

            panel.Close();
            SectionController?.UnregisterSection(nodeId);
        }
        private void RegisterPanel(IDockElement panel) => panel.Closed += OnPanelClosed;
        private void UnregisterPanel(IDockElement panel) => panel.Closed -= OnPanelClosed;

        private void OnActivePanelChanged(object sender, EventArgs e)
        {
            // This handler is only subscribed when the manager supports panels, so
            // FullManagerControl is non-null here.
            var activePanel = FullManagerControl!.ActivePanel is not null ? _panelToItemMap.TryGetValueDefault(FullManagerControl.ActivePanel) : null;
            if (!ReferenceEquals(_activePanel, activePanel))
            {
                _activePanel = activePanel;
                ActivePanelChanged?.Invoke(this, e);
            }
        }
        private void OnPanelClosed(object sender, EventArgs e)
        {
            var panel = (IDockElement)sender;
            // Removed from the manager's collection before the lookup, so even a panel not tracked
            // here leaves the collection.
            FullManagerControl!.Panels.Remove(panel);

            var item = _panelToItemMap.TryGetValueDefault(panel);
            if (item is null)
                return;

            if (WindowsSource is IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                UnsubscribeWindowsChanges();
                try
                {
                    RemovePanel(item);
                    list.Remove(item);
                }
                finally
                {
                    SubscribeWindowsChanges();
                }
            }
            else
                RemovePanel(item);

            // Only the active panel's item is cleared, but ActivePanelChanged is raised for every
            // tracked panel that closes.
            if (ReferenceEquals(_activePanel, item))
                _activePanel = null;

            ActivePanelChanged?.Invoke(this, e);
        }
    }
}
