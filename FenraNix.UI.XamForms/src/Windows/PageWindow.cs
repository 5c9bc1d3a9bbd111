/*
 * Presents a Xamarin.Forms page as a window. Setting Content converts the value to a page, and the
 * Page setter attaches back-button, Appearing and Disappearing handlers. It also tracks the chain
 * of nested container pages down to the innermost current page in _pageStack, kept up to date
 * through each container's PropertyChanged. OnActivePageChanged moves the window's menus to the
 * ContentPageControl at the end of that chain. Each MenuChanged runs RefreshMenu, which rebuilds
 * the section map, hands four sections to a master-detail page and gives the rest to the active
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Windows;
using FenraNix.UI.XamForms.Controls;
using FenraNix.UI.XamForms.Controls.Panels;
using FenraNix.UI.XamForms.Controls.Pages;
using FenraNix.UI.XamForms.Utils;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Windows
{
    internal class PageWindow : IWindow, IControlWithCaption
    {
        // Fields

        private Page _page;
        /// <summary>
        /// Innermost ContentPageControl that currently shows the window's menus; null when the end
        /// of the tracked chain is not a ContentPageControl.
        /// </summary>
        private ContentPageControl _activePage;
        private Dictionary<UICommandSection, MenuSourceSection> _menuSections;
        /// <summary>
        /// Chain from the window page down to its current innermost page, e.g. a MasterDetailPage,
        /// then its Detail NavigationPage, then that page's CurrentPage; the last entry is the
        /// active page.
        /// </summary>
        private List<Page> _pageStack = new List<Page>();
        /// <summary>
        /// Set on the first Appearing, so that Opened fires only once for a window.
        /// </summary>
        private bool _isOpened;

        // Events

        public event EventHandler Opened;
        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler CloseButtonClicked;
        public event EventHandler Closed;

        // Properties

        private Page Page
        {
            get => _page;
            // The old page is fully detached, with handlers removed and tracking cleared, before
            // the new page is attached and its chain is tracked from scratch.
            set
            {
                if (_page == value)
                    return;

                if (_page != null)
                {
                    if (_page is ContentPageControl contentPage)
                        contentPage.ExecuteBackButtonFunc = null;
                    else if (_page is TabbedPageControl tabPageControl)
                        tabPageControl.ExecuteBackButtonFunc = null;

                    _page.Appearing -= Page_Appearing;
                    _page.Disappearing -= Page_Disappearing;
                    UnregisterActivePageTracking();
                }

                _page = value;

                if (_page != null)
                {
                    if (_page is ContentPageControl contentPage)
                        contentPage.ExecuteBackButtonFunc = Page_ExecuteBackButton;
                    else if (_page is TabbedPageControl tabPageControl)
                        tabPageControl.ExecuteBackButtonFunc = Page_ExecuteBackButton;

                    _page.Appearing += Page_Appearing;
                    _page.Disappearing += Page_Disappearing;
                    RegisterActivePageTracking(_page);
                }

                // Moves the menus to the end page of the new chain, or takes them off when the
                // page is null.
                OnActivePageChanged();
            }
        }
        public object Container { get; set; }
        public IControlVisualController VisualController { get; private set; }
        public MenuController MenuController { get; }

        #region IControlWithIcon

        public object Icon
        {
            // Only pages implementing IPageWithCustomTitle carry an icon; for other pages the
            // getter returns null and the setter does nothing.
            get => Page is IPageWithCustomTitle p ? p.Icon : null;
            set
            {
                if (Page is IPageWithCustomTitle p)
                    p.Icon = value;
            }
        }

        #endregion

        #region IControlWithCaption

        public string Caption
        {
            get => Page is IPageWithCustomTitle p ? p.Title : Page.Title;
            set
            {
                if (Page is IPageWithCustomTitle p)
                    p.Title = value;
                else
                    Page.Title = value;
            }
        }

        #endregion

        #region IContentControl

        public object Content
        {
            get => Page;
            set
            {
                if (Page != value)
                {
                    var shown = Page;
                    Page = XamFormsTypesConverter.ToPage(value);
                    VisualController = new XamFormsControlInfo(Page);
                    // A rebuilt view: its page takes the place of the page shown in the window's navigation page.
                    if (Page != null && Page.Parent == null && shown?.Parent is NavigationPage)
                    {
                        NavigationPage.SetTitleView(Page, NavigationPage.GetTitleView(shown));
                        // Inserting the new page before removing the old one keeps it at the old
                        // page's position in the navigation stack.
                        shown.Navigation.InsertPageBefore(Page, shown);
                        shown.Navigation.RemovePage(shown);
                    }
                }
            }
        }
        public object Layout
        {
            get => null;
            set { }
        }

        #endregion
        #region IControlWithPadding

        public Thickness Padding { get => Thickness.Empty; set { } }

        #endregion

        // Construction

        public PageWindow()
        {
            MenuController = new MenuController();
            // Until the first MenuChanged, _menuSections stays null and pages get empty menus.
            MenuController.MenuChanged += (s, e) => RefreshMenu();
        }

        // Public methods

        public bool TryBringToFront() => false;
        /// <summary>
        /// Removes the page from wherever it is shown, then raises Closed. With no page set it
        /// raises InvalidOperationException, and because the method is async void, none of its
        /// exceptions reach the caller.
        /// </summary>
        public async void Close()
        {
            if (Page == null)
                throw new InvalidOperationException();

            var page = Page;
            // A page inside a navigation stack of more than one page is just removed from that
            // stack, e.g. the second of two pushed pages.
            if (page.Navigation.NavigationStack.Count > 1 && page.Navigation.NavigationStack.Contains(page))
                page.Navigation.RemovePage(page);
            else
            {
                // A root page wrapped in a NavigationPage is closed by removing the wrapper
                // instead.
                if (page.Parent is NavigationPage navigationPage)
                    page = navigationPage;

                if (Page.Navigation.ModalStack.Contains(page))
                    await Page.Navigation.RemoveModalPage(page);
                else
                {
                    var app = Application.Current;
                    // A main page is replaced with EmptyMainPage. A page found in none of these
                    // places is left where it is, and Closed is still raised.
                    if (app.MainPage == page)
                        app.MainPage = new EmptyMainPage();
                }
            }

            Closed?.Invoke(this, EventArgs.Empty);
        }

        // Implementation

        private void RegisterActivePageTracking(Page page)
        {
            // Every page is added to the chain, but only containers subscribe to PropertyChanged.
            // The recursion follows a MasterDetailPage's Detail and the CurrentPage of a
            // TabbedPage or NavigationPage, and it stops at a plain page.
            _pageStack.Add(page);

            if (page is MasterDetailPage masterDetail)
            {
                if (masterDetail.Detail != null)
                    RegisterActivePageTracking(masterDetail.Detail);
            }
            else if (page is TabbedPage tab)
            {
                if (tab.CurrentPage != null)
                    RegisterActivePageTracking(tab.CurrentPage);
            }
            else if (page is NavigationPage nav)
            {
                if (nav.CurrentPage != null)
                    RegisterActivePageTracking(nav.CurrentPage);
            }
            else
            {
                return;
            }

            page.PropertyChanged += ActivePageTrackingPropertyChanged;
        }
        private void UnregisterActivePageTracking(int index = -1)
        {
            // Pops from the end until only entries 0 to index remain, unsubscribing each one; e.g.
            // with [master, nav, content] and index 1, only content is removed.
            while (index + 1 < _pageStack.Count)
            {
                _pageStack[_pageStack.Count - 1].PropertyChanged -= ActivePageTrackingPropertyChanged;
                _pageStack.RemoveAt(_pageStack.Count - 1);
            }
        }
        /// <summary>
        /// When a container switches its child, everything below that container is dropped and the
        /// new child's chain is tracked in its place. For example, a NavigationPage push turns
        /// [nav, oldPage] into [nav, newPage]. Other property changes are ignored.
        /// </summary>
        private void ActivePageTrackingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Page pageToUnregister = null;
            Page pageToRegister = null;

            if (sender is MasterDetailPage c0)
            {
                if (e.PropertyName == nameof(MasterDetailPage.Detail))
                {
                    pageToUnregister = c0;
                    pageToRegister = c0.Detail;
                }
            }
            else if (sender is TabbedPage c1)
            {
                if (e.PropertyName == nameof(TabbedPage.CurrentPage))
                {
                    pageToUnregister = c1;
                    pageToRegister = c1.CurrentPage;
                }
            }
            else if (sender is NavigationPage c2)
            {
                if (e.PropertyName == nameof(NavigationPage.CurrentPage))
                {
                    pageToUnregister = c2;
                    pageToRegister = c2.CurrentPage;
                }
            }

            if (pageToUnregister != null)
            {
                int index = _pageStack.IndexOf(pageToUnregister);
                UnregisterActivePageTracking(index);

                if (pageToRegister != null)
                    RegisterActivePageTracking(pageToRegister);

                OnActivePageChanged();
            }
        }
        private void OnActivePageChanged()
        {
            // The active page is the last tracked entry when it is a ContentPageControl; menus
            // move only when that page actually changes.
            var newActive = _pageStack.Count > 0 ? _pageStack[_pageStack.Count - 1] as ContentPageControl : null;
            if (newActive != _activePage)
            {
                if (_activePage != null)
                    UnregisterMenu(_activePage);

                _activePage = newActive;

                if (_activePage != null)
                    RegisterMenu(_activePage);
            }
        }
        /// <summary>
        /// Sections are keyed by their Section value, so ToDictionary throws ArgumentException if
        /// two of them share a key.
        /// </summary>
        private void RefreshMenu()
        {
            // Update menu sections

            _menuSections = MenuController.MergedMenu.Sections.ToDictionary(x => x.Section);

            // Update pages

            if (Page is MasterDetailPageControl masterDetailPage)
            {
                // A master-detail page shows the main menu, options, view and action sections
                // itself; removing them keeps them out of the content page's menu.
                var mainMenuSection = _menuSections.TryGetValueDefault(UICommandSection.MainMenu);
                var optionsMenuSection = _menuSections.TryGetValueDefault(UICommandSection.Options);
                var viewSection = _menuSections.TryGetValueDefault(UICommandSection.View);
                var actionSection = _menuSections.TryGetValueDefault(UICommandSection.Action);

                _menuSections.Remove(UICommandSection.MainMenu);
                _menuSections.Remove(UICommandSection.Options);
                _menuSections.Remove(UICommandSection.View);
                _menuSections.Remove(UICommandSection.Action);

                masterDetailPage.RebuildMenu(
                    mainMenuSection?.Items,
                    optionsMenuSection?.Items,
                    viewSection?.Items,
                    actionSection?.Items
                );
            }

            // Applies the remaining sections to the active page again, because RegisterMenu reads
            // _menuSections when it is called.
            if (_activePage != null)
                RegisterMenu(_activePage);
        }
        private void RegisterMenu(ContentPageControl page)
        {
            // Extra menu section

            var navigationSection = _menuSections?.TryGetValueDefault(UICommandSection.Navigation);

            // All sections except navigation

            List<MenuSourceItem> commandsSection = null;
            // The navigation section is passed on its own, and all other sections are flattened
            // into one list in dictionary order. With no map yet, or an empty one, both arguments
            // are null.
            if (_menuSections?.Count > 0)
                commandsSection = _menuSections.Values.Where(x => x != navigationSection).SelectMany(x => x.Items).ToList();

            // Rebuild

            page.RebuildMenu(navigationSection?.Items, commandsSection);
        }
        private void UnregisterMenu(ContentPageControl page)
        {
            // Passing null for both arguments clears the page's menus.
            page.RebuildMenu(null, null);
        }

        // Events handlers

        private void Page_Appearing(object sender, EventArgs e)
        {
            // Opened fires only on the first appearance, while Activated fires on every one.
            if (!_isOpened)
            {
                _isOpened = true;
                Opened?.Invoke(this, EventArgs.Empty);
            }
            Activated?.Invoke(this, EventArgs.Empty);
        }
        private void Page_Disappearing(object sender, EventArgs e)
        {
            Deactivated?.Invoke(this, EventArgs.Empty);
        }
        #region >> ContentPageControl

        private bool Page_ExecuteBackButton()
        {
            // Turns the back button into a close request and returns true whatever the handlers
            // do.
            CloseButtonClicked?.Invoke(this, EventArgs.Empty);
            return true;
        }

        #endregion
    }
}
