/*
 * Maps a docking-manager interface onto a master-detail container: documents become tabs of a
 * TabbedPage shown as the detail, and the active panel's content becomes the master. Pages and
 * Panels accept only open elements made by this manager. Each change calls back into
 * OnCollectionChanged, which rebuilds the tabs and keeps an active page and panel chosen. A
 * re-entrancy flag stops the manager's own tab rearranging from feeding back through
 * CurrentPageChanged or nested collection callbacks. Elements raise VisibleChanged when they gain
 * or lose active status, and report Visible only while active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.Collections.ObjectModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Panels;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    public class DockManagerControl : IDockManagerControl
    {
        /// <summary>
        /// True while the manager rearranges tabs or handles a collection change. During that time,
        /// tab switches from the TabbedPage leave ActivePage alone and nested collection
        /// notifications are dropped.
        /// </summary>
        private bool _collectionChanging;
        // The documents, a tab each (ViewType Tabbed), as the master-detail page's detail.
        private readonly TabbedPage _tabs = new TabbedPage();

        public IList<IDockElement> Pages { get; }
        public IList<IDockElement> Panels { get; }
        public IDockElement ActivePage { get; private set; }
        public IDockElement ActivePanel { get; private set; }

        public event EventHandler ActivePageChanging;
        public event EventHandler ActivePageChanged;
        public event EventHandler ActivePanelChanged;

        private readonly IMasterDetailControl _container;
        public IControlVisualController VisualController => _container.VisualController;

        #region Constructors

        public DockManagerControl(IMasterDetailControl container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));

            Pages = new ItemCollection<IDockElement>(this);
            Panels = new ItemCollection<IDockElement>(this);

            _container.Detail = _tabs;
            // A tab chosen by the user selects its document. If no document owns the current page,
            // ActivePage is passed back and nothing changes.
            _tabs.CurrentPageChanged += (s, e) =>
            {
                if (!_collectionChanging)
                    SetActiveDocument(Pages.FirstOrDefault(x => ((DockDocument)x).TabPage == _tabs.CurrentPage) ?? ActivePage);
            };
        }

        #endregion

        public IDockElement CreatePage(string id) => new DockDocument(this, id);
        public IDockElement CreatePanel(string id) => new DockPanel(this, id);

        /// <summary>
        /// Example: with Pages [A, B], A active and A removed, the tabs become [B]; A is no longer
        /// contained, so B becomes active. Removing the last page sets no active page. Panels
        /// follow the same rule without tabs. Changes made by event handlers during this call are
        /// not processed again.
        /// </summary>
        private void OnCollectionChanged(IList collection)
        {
            if (_collectionChanging)
                return;
            _collectionChanging = true;

            if (collection == Pages)
            {
                RefreshTabs();
                if (Pages.Count == 0)
                    SetActiveDocument(null);
                else if (ActivePage == null || !Pages.Contains(ActivePage))
                    SetActiveDocument(Pages[0]);
            }
            else
            {
                if (Panels.Count == 0)
                    SetActivePanel(null);
                else if (ActivePanel == null || !Panels.Contains(ActivePanel))
                    SetActivePanel(Panels[0]);
            }

            _collectionChanging = false;
        }
        /// <summary>
        /// ActivePage is assigned before the tab is selected, so the CurrentPageChanged that the
        /// selection raises finds this same element, and its SetActiveDocument call does nothing.
        /// Listeners see ActivePageChanging first, then VisibleChanged from the old and new
        /// documents, then ActivePageChanged. A null element leaves the tab selection as it was.
        /// </summary>
        private void SetActiveDocument(IDockElement element)
        {
            if (ActivePage != element)
            {
                ActivePageChanging?.Invoke(this, EventArgs.Empty);
                var oldActive = ActivePage;
                ActivePage = element;
                if (element != null)
                    _tabs.CurrentPage = ((DockDocument)element).TabPage;

                (oldActive as DockDocument)?.OnStateChanged();
                (ActivePage as DockDocument)?.OnStateChanged();
                ActivePageChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Rebuilds only when the tab list differs in order or members from the documents'
        /// TabPages. The flag is saved and restored: a call from OnCollectionChanged keeps it set,
        /// while a call from a document's Content setter clears it again. Either way, the Clear and
        /// Add steps cannot change ActivePage through CurrentPageChanged.
        /// </summary>
        private void RefreshTabs()
        {
            var pages = Pages.Select(x => ((DockDocument)x).TabPage).ToList();
            if (_tabs.Children.SequenceEqual(pages))
                return;

            var changing = _collectionChanging;
            _collectionChanging = true;
            _tabs.Children.Clear();
            foreach (var page in pages)
                _tabs.Children.Add(page);
            if (ActivePage != null)
                _tabs.CurrentPage = ((DockDocument)ActivePage).TabPage;
            _collectionChanging = changing;
        }
        /// <summary>
        /// The master is swapped before ActivePanel changes, so panel listeners see the new
        /// content. A null element clears the master.
        /// </summary>
        private void SetActivePanel(IDockElement element)
        {
            if (ActivePanel != element)
            {
                var oldActive = ActivePanel;
                _container.Master = element?.Content;
                ActivePanel = element;

                (oldActive as DockPanel)?.OnStateChanged();
                (ActivePanel as DockPanel)?.OnStateChanged();
            }
        }

        #region ItemCollection

        private class ItemCollection<T> : ListCollection<T> where T : IDockElement
        {
            private DockManagerControl Manager { get; }

            public ItemCollection(DockManagerControl manager)
            {
                Manager = manager;
            }

            protected override void OnItemInserting(int index, T item)
            {
                // Rejects elements from other managers, closed elements, and anything that is not
                // a DockElement, with ArgumentException.
                if (!(item is DockElement element) || element.Manager != Manager || element.IsClosed)
                    throw new ArgumentException();

                base.OnItemInserting(index, item);
            }
            protected override void OnCollectionChanged()
            {
                base.OnCollectionChanged();
                Manager.OnCollectionChanged(this);
            }
        }

        #endregion
        #region DockElement

        /// <summary>
        /// Base for documents and panels. Each element is its own visual controller: it is Visible
        /// exactly while active and always enabled. It is never closable or floating, because those
        /// setters are ignored.
        /// </summary>
        private abstract class DockElement : IDockElementLegacy, IControlVisualController
        {
            public DockManagerControl Manager { get; }
            public IControlVisualController VisualController => this;

            public string Id { get; }
            public abstract string Caption { get; set; }
            public abstract object Content { get; set; }
            public abstract bool IsActive { get; }
            public bool IsLoaded { get; private set; }
            public bool IsClosed { get; private set; }
            public bool AllowClose
            {
                get => false;
                set { }
            }
            public bool AllowFloating
            {
                get => false;
                set { }
            }

            public event EventHandler Loaded;
            public event EventHandler CloseButtonClicked;
            public event EventHandler Closed;

            protected DockElement(DockManagerControl manager, string id)
            {
                Manager = manager;
                Id = id;
            }

            public abstract void Activate();
            /// <summary>
            /// Removal goes through the collection, so the manager picks a new active element
            /// first. IsClosed then blocks re-adding, and a second Close does nothing.
            /// </summary>
            public void Close()
            {
                if (IsClosed) return;
                if (this is DockDocument) Manager.Pages.Remove(((DockDocument)this)); else Manager.Panels.Remove(((DockPanel)this));
                IsClosed = true;
                Closed?.Invoke(this, EventArgs.Empty);
            }

            internal void OnLoaded()
            {
                IsLoaded = true;
                Loaded?.Invoke(this, EventArgs.Empty);
            }

            #region Implementation of IControl

            public event EventHandler VisibleChanged;
            public UIPlatform Platform => Manager.VisualController.Platform;
            public object Control => this;
            public object Parent => Manager;
            public ControlVisibilityState State => IsActive ? ControlVisibilityState.Visible : ControlVisibilityState.Hidden;

            public bool IsVisible
            {
                get => IsActive;
                set { }
            }
            public bool IsEnabled
            {
                get => true;
                set { }
            }

            internal void OnStateChanged()
            {
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }

            #endregion
        }

        #endregion
        #region DockDocument

        private sealed class DockDocument : DockElement
        {
            private string _caption;
            private object _content;
            private Page _emptyPage;

            public override string Caption
            {
                get => _caption;
                set
                {
                    if (_caption != value)
                    {
                        _caption = value;
                        RefreshCaption();
                    }
                }
            }
            /// <summary>
            /// There is no equality check: every set refreshes the caption and the tabs, so a Page
            /// given here replaces the empty placeholder tab.
            /// </summary>
            public override object Content
            {
                get => _content;
                set
                {
                    _content = value;
                    RefreshCaption();
                    Manager.RefreshTabs();
                }
            }
            public override bool IsActive => Manager.ActivePage == this;
            // Its tab: its page, or an empty page until its section (loaded when it is first shown) gives one.
            public Page TabPage => _content as Page ?? (_emptyPage ??= new EmptyMainPage { Title = Caption });

            public DockDocument(DockManagerControl manager, string id)
                : base(manager, id)
            { }

            public override void Activate()
            {
                Manager.SetActiveDocument(this);
            }

            /// <summary>
            /// Writes onto whichever page TabPage returns, so a Page used as content has its own
            /// Title replaced by the caption.
            /// </summary>
            private void RefreshCaption()
            {
                TabPage.Title = Caption;
            }
        }

        #endregion
        #region DockPanel

        private sealed class DockPanel : DockElement
        {
            public override string Caption { get; set; }

            /// <summary>
            /// This is the container's single master, not a per-panel value: reading or setting it
            /// through any panel acts on what is shown now.
            /// </summary>
            public override object Content
            {
                get => Manager._container.Master;
                set => Manager._container.Master = value;
            }
            public override bool IsActive => Manager.ActivePanel == this;

            public DockPanel(DockManagerControl manager, string id)
                : base(manager, id)
            { }

            public override void Activate()
            {
                Manager.SetActivePanel(this);
            }
        }

        #endregion

        /// <summary>
        /// Fixed values; the setters ignore input.
        /// </summary>
        DockViewType IDockManagerControl.ViewType { get => DockViewType.Tabbed; set { } }
        bool IDockManagerControl.ViewLocked { get => true; set { } }

        bool IDockPagesControl.AllowPageClose { get => false; set { } }
    }

}
