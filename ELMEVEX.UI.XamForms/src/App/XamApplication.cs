/*
 * Shows the application's windows as Xamarin.Forms pages. Window definitions or other content are
 * turned into pages, and content that is not already a visual element is first built by a dynamic
 * view container. All pages live in one NavigationPage, which is either MainPage itself or the
 * Detail of a MasterDetailPage that carries the menu. NavigateCore decides whether to start a new
 * stack or push onto the current one. CloseCore finds a page by reference, view context, model or
 * controller. Attached page properties hold each page's container and closed callback, which is
 * cleared before it is invoked so it runs at most once, and ActiveViewChanged is raised after each
 * change.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading;
using ELMEVEX.App.Mobile;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using FenraNix.UI.Design.Views;
using ELMEVEX.UI.XamForms.Controls.Panels;
using ELMEVEX.Utils;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using VisualElement = Xamarin.Forms.VisualElement;

namespace ELMEVEX.UI.XamForms.App
{
#pragma warning disable 618
    public partial class XamApplication : Xamarin.Forms.Application, IAppMainWindow, IAppWindowContainer, IUIManagerContext
    {
        /// <summary>
        /// Attached properties keyed on Page. The container lets ActiveViewModel and CloseCore
        /// reach a page's view context.
        /// </summary>
        private static readonly BindableProperty PageContainerProperty = BindableProperty.Create("Container", typeof(XamFormsDynamicViewContainer), typeof(Page));
        /// <summary>
        /// In this code this value is only carried over to a replacement page.
        /// </summary>
        private static readonly BindableProperty PageClosingDelegateProperty = BindableProperty.Create("ClosingDelegate", typeof(Action), typeof(Page));
        /// <summary>
        /// The closed callback gets the Close result, or null when the page leaves by a pop or by a
        /// stack being replaced.
        /// </summary>
        private static readonly BindableProperty PageClosedDelegateProperty = BindableProperty.Create("ClosedDelegate", typeof(Action<bool?>), typeof(Page));
        /// <summary>
        /// Marks a MasterDetailPage made by CreateMainPage, so later main-page navigation reuses it
        /// by swapping Detail instead of building a new menu.
        /// </summary>
        private static readonly BindableProperty PageIsMasterProperty = BindableProperty.Create("IsMaster", typeof(bool), typeof(Page), false);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(XamApplication), null);
        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(XamApplication), null);
        public static readonly BindableProperty MenuIconProperty = BindableProperty.Create(nameof(MenuIcon), typeof(object), typeof(XamApplication), null);
        /// <summary>
        /// Set by ClearHistory and reset by the next NavigateCore, which then starts a new stack
        /// instead of pushing.
        /// </summary>
        private bool m_clearHistory;

        public XamApplication(ExportComponentManager manager)
        {
            CommandProvider = new ELMEVEX.App.Commands.AppCommandProvider(manager);
            WindowsProvider = new AppWindowsProvider(manager);
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
        }

        public event EventHandler ActiveViewChanged;

        public virtual string Title
        {
            // Only a null stored title falls back to the platform default, so an explicitly set
            // empty string is kept.
            get { return (string)GetValue(TitleProperty) ?? XamFormsPlatform.Instance.GetDefaultAppTitle(); }
            set { SetValue(TitleProperty, value); }
        }

        public virtual string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }

        public virtual object MenuIcon
        {
            get { return GetValue(MenuIconProperty); }
            set { SetValue(MenuIconProperty, value); }
        }

        SynchronizationContext IUIManagerContext.SynchronizationContext
        {
            get { return null; }
        }

        public ELMEVEX.App.Commands.IAppCommandProvider CommandProvider { get; set; }
        public ELMEVEX.App.Windows.IAppWindowsProvider WindowsProvider { get; set; }
        public ILinkResolver LinkResolver { get; set; }

        public object ActiveViewModel
        {
            get
            {
                var currentPage = NavigationPage?.CurrentPage;
                if (currentPage == null)
                    return null;
                // This is null for pages that have no container, such as a Page or View passed in
                // directly.
                return (currentPage.GetValue(PageContainerProperty) as XamFormsDynamicViewContainer)?.Manager.Root.ViewContext?.Model;
            }
        }

        private NavigationPage NavigationPage
        {
            get
            {
                // Any MainPage other than these two shapes yields null, and NavigateCore then
                // builds a new navigation page.
                var result = MainPage as NavigationPage;
                if (result == null)
                    result = (MainPage as MasterDetailPage)?.Detail as NavigationPage;
                return result;
            }
        }

        protected override void OnStart()
        {
            // Skips startup navigation when MainPage was already assigned before start.
            if (MainPage == null)
                NavigateToStartupPage();
        }

        #region Navigation

        protected virtual Page CreateMainPage()
        {
            var result = new MasterDetailPage
            {
                Master = CreateMenuPage()
            };
            return result;
        }

        protected virtual Page CreateMenuPage()
        {
            return new MenuPage(this);
        }

        protected virtual Page CreateStartupPage()
        {
            var content = GetStartAppPageDefinition();
            // By default the first registered window identity is used, so with none registered
            // startup fails here.
            if (content == null)
                throw new Exception("Startup page not found.");
            return CreatePageFromDefinition(content);
        }

        protected virtual AppWindowIdentity GetStartAppPageDefinition()
        {
            return WindowsProvider.GetIdentities().FirstOrDefault();
        }

        private Page CreatePageFromDefinition(AppWindowIdentity content)
        {
            var page = CreatePageFromContent(content.Definition.CreateContent(this));
            // Prefers the title the page already has, then the window's custom caption, then the
            // definition's caption.
            var title = DataHelper.FirstNotNullOrEmptyWhiteSpace(page.Title, content.CustomCaption, content.Definition.Caption);
            page.Title = title;
            return page;
        }

        // The title of a page made from a window's content: the content's own text, or its model's when the content is a
        // view context (whose own text is for debugging).
        private static string PageTitle(object content) => ((content as UIViewDataContext)?.Model ?? content)?.ToString();

        private Page CreatePageFromContent(object content)
        {
            Guard.ArgumentNotNull(content, nameof(content));
            XamFormsDynamicViewContainer container = null;
            // Keeps the object the caller passed, for titles and for Close, because content is
            // reassigned below.
            var realContent = content;
            var page = content as Page;
            // Only non-visual content, a model or a view context, goes through a container. Pages
            // and Views are used as they are and get no container.
            if (!(content is VisualElement))
            {
                var context = content as UIViewDataContext ?? new UIViewDataContext(content);
                container = new XamFormsDynamicViewContainer();
                if (LinkResolver != null) XamFormsPlatform.Instance.DefaultLinkResolver = LinkResolver;
                // When the view closes itself, the page is closed by the caller's object with the
                // window result, and CloseCore finds it through the view context or its model.
                container.Closed += (s, e) =>
                {
                    Close(realContent, ((DynamicViewManager)container.Manager).WindowResult.Result);
                };
                container.Manager.Source = context;
                content = container.Content;
                page = content as Page;
                // The view resolver puts a window's page into a NavigationPage of its own; this application keeps one
                // NavigationPage for all its pages, so the page comes out of it.
                if (page is NavigationPage wrap && wrap.Navigation.NavigationStack.Count == 1)
                {
                    page = wrap.CurrentPage;
                    // Clearing Parent detaches the page from its wrapper so it can be placed in
                    // the application's navigation page.
                    page.Parent = null;
                    content = page;
                }
                // Runs when the container rebuilds its content. content and page are captured, so
                // this handler sees the later reassignments, including the ContentPageControl
                // created below.
                container.ContentChanged += (s, e) =>
                {
                    // When the container produced a View, content is that view and oldContent is
                    // null, so the rebuilt view is swapped into the holder page.
                    var oldContent = (content ?? page) as Page;
                    if (oldContent == null && page is ContentPageControl holder && container.Content is View newView)
                    {
                        // a window's view in the page made for it (below): the rebuilt view takes its place
                        holder.Content = newView;
                        holder.Title = PageTitle(realContent) ?? holder.Title;
                        content = newView;
                        OnViewChanged();
                        return;
                    }
                    // A change between a view and a page, in either direction, is not handled.
                    if (oldContent == null)
                        throw new NotSupportedException();
                    var newContent = container.Content as Page;
                    if (newContent == null)
                        throw new NotSupportedException();
                    // Copying the container and callbacks keeps the new page findable by CloseCore
                    // and still reporting its close.
                    newContent.SetValue(PageContainerProperty, oldContent.GetValue(PageContainerProperty));
                    newContent.SetValue(PageClosingDelegateProperty, oldContent.GetValue(PageClosingDelegateProperty));
                    newContent.SetValue(PageClosedDelegateProperty, oldContent.GetValue(PageClosedDelegateProperty));
                    // Inserting before and then removing keeps the replacement at the same
                    // position in the stack.
                    oldContent.Navigation.InsertPageBefore(newContent, oldContent);
                    oldContent.Navigation.RemovePage(oldContent);
                    OnViewChanged();
                    content = newContent;
                };
            }
            // A View, whether passed in or built by the container, is wrapped in a
            // ContentPageControl with 10-unit padding.
            if (page == null)
                page = new ContentPageControl(false)
                {
                    Content = (View)content,
                    Title = PageTitle(realContent) ?? string.Empty,
                    Padding = new FenraNix.UI.Thickness(10),
                };
            if (container != null)
                page.SetValue(PageContainerProperty, container);
            // The system back button on a page of the application's own (no window's) goes to its view's controller that handles it.
            if (container != null && page is FenraNix.UI.XamForms.Controls.Panels.ContentPageControl formsPage && formsPage.ExecuteBackButtonFunc == null)
                formsPage.ExecuteBackButtonFunc = () => container.Manager.Root.ViewContext is { } view
                    && (view.Controllers.Prepend(view.Model).OfType<FenraNix.UI.IControllerWithSystemBackCommandSupport>().FirstOrDefault()?.OnBackButton() ?? false);
            return page;
        }

        #region IAppNavigationProvider Members

        public virtual bool NavigateToStartupPage()
        {
            // With mainPageContent set, NavigateCore always starts a new stack, shown as the
            // Detail of the menu page.
            return NavigateCore(CreateStartupPage(), true);
        }

        public bool Navigate(AppWindowIdentity window)
        {
            return NavigateCore(CreatePageFromDefinition(window), true);
        }

        public bool Navigate(object content)
        {
            // With history set, this pushes onto the current stack unless ClearHistory is pending
            // or there is no MainPage yet.
            return NavigateCore(content, history: true);
        }

        private bool NavigateCore(object content, bool mainPageContent = false, bool history = false, Action<bool?> callbackAction = null)
        {
            OnViewChanging();
            // Example: Navigate(object) with MainPage set and no pending clear gives clearHistory
            // false and masterClearHistory false, so the page is pushed. NavigateToStartupPage
            // makes both true.
            var clearHistory = mainPageContent || !history || MainPage == null || m_clearHistory;
            // This differs from clearHistory only when MainPage is null, and then NavigationPage
            // is null anyway, so both lead to a new navigation page.
            var masterClearHistory = mainPageContent || !history || m_clearHistory;
            m_clearHistory = false;
            var page = CreatePageFromContent(content);
            page.SetValue(PageClosedDelegateProperty, callbackAction);
            // The application owns the only NavigationPage, so a NavigationPage passed in as
            // content is refused.
            if (page is NavigationPage)
                throw new Exception("Navigation page is for internal use only.");
            NavigationPage oldMaster = null;
            var navigationPage = NavigationPage;
            if (mainPageContent || masterClearHistory)
            {
                // The replaced stack is kept so its pages' callbacks can be invoked once the
                // switch is done.
                oldMaster = navigationPage;
                navigationPage = null;
            }
            if (navigationPage == null)
            {
                navigationPage = new NavigationPageControl(page);
            }
            // Removing before adding keeps a reused navigation page from getting each handler
            // twice.
            navigationPage.PopRequested -= NavigationPage_PopRequested;
            navigationPage.Popped -= NavigationPage_Popped;
            navigationPage.Popped += NavigationPage_Popped;
            navigationPage.PopRequested += NavigationPage_PopRequested;
            if (mainPageContent)
            {
                var masterPage = MainPage as MasterDetailPage;
                // Only a MasterDetailPage flagged by this class is reused; any other MainPage is
                // replaced by a new one.
                if (masterPage != null && object.Equals(masterPage.GetValue(PageIsMasterProperty), true))
                {
                    masterPage.Detail = navigationPage;
                }
                else
                {
                    var newMasterPage = (MasterDetailPage)CreateMainPage();
                    newMasterPage.SetValue(PageIsMasterProperty, true);
                    newMasterPage.Detail = navigationPage;
                    MainPage = newMasterPage;
                }
            }
            else
            {
                if (clearHistory)
                    MainPage = navigationPage;
                else
                    navigationPage.PushAsync(page);
            }
            if (oldMaster != null)
            {
                // Each page of the replaced stack gets its callback with null, which is cleared
                // first.
                foreach (var p in oldMaster.Navigation.NavigationStack)
                {
                    var predicate = (Action<bool?>)p.GetValue(PageClosedDelegateProperty);
                    p.SetValue(PageClosedDelegateProperty, null);
                    predicate?.Invoke(null);
                }
            }
            OnViewChanged();
            return true;
        }
        #endregion
        public bool Close(object context)
        {
            return CloseCore(context, null);
        }

        public bool Close(object context, bool? result)
        {
            return CloseCore(context, result);
        }

        private bool CloseCore(object context, bool? result)
        {
            OnViewChanging();
            var navigationPage = NavigationPage;
            // With no navigation page there is nothing to close; CloseCore returns true on every
            // path.
            if (navigationPage == null)
                return true;
            // A Page matches only by reference. Other contexts match a page's view context, its
            // model, or one of its controllers, and pages without a container never match them.
            var closingPageResult = context is Page
                ? navigationPage.Navigation.NavigationStack.FirstOrDefault(x => x == context)
                : navigationPage.Navigation.NavigationStack.FirstOrDefault(x =>
                {
                    var container = (XamFormsDynamicViewContainer)x.GetValue(PageContainerProperty);
                    if (container == null)
                        return false;
                    var viewContext = container.Manager.Root.ViewContext;
                    if (viewContext == null)
                        return false;
                    if (viewContext == context || viewContext.Model == context) return true;
                    return viewContext.Controllers.Contains(context);
                });
            // An unknown context closes nothing.
            if (closingPageResult == null)
                return true;
            var predicate = (Action<bool?>)closingPageResult.GetValue(PageClosedDelegateProperty);

            // Clearing the callback first stops NavigationPage_Popped, triggered by the PopAsync
            // below, from calling it again.
            closingPageResult.SetValue(PageClosedDelegateProperty, null);
            predicate?.Invoke(result);
            // The callback may have navigated and replaced the navigation page, and then the new
            // stack is left alone.
            if (NavigationPage == navigationPage)
            {
                // Closing the last page returns to the startup page instead of leaving an empty
                // navigation page.
                if (navigationPage.Navigation.NavigationStack.Count == 1)
                    NavigateToStartupPage();
                else
                {
                    // The top page is popped with animation, which raises Popped. A page deeper in
                    // the stack is removed directly.
                    if (navigationPage.CurrentPage == closingPageResult)
                        navigationPage.PopAsync(true);
                    else
                        navigationPage.Navigation.RemovePage(closingPageResult);
                    OnViewChanged();
                }
            }
            return true;
        }

        public bool ClearHistory()
        {
            // This takes effect only at the next NavigateCore.
            m_clearHistory = true;
            return true;
        }

        public void GoBack()
        {
            var page = NavigationPage;
            // The root page is never popped.
            if (page != null && page.Navigation.NavigationStack.Count > 1)
                page.PopAsync();
        }

        private void NavigationPage_PopRequested(object sender, Xamarin.Forms.Internals.NavigationRequestedEventArgs e)
        {
            OnViewChanging();
        }

        private void NavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            // A page popped by back navigation reports a null result.
            var predicate = (Action<bool?>)e.Page.GetValue(PageClosedDelegateProperty);
            e.Page.SetValue(PageClosedDelegateProperty, null);
            if (predicate == null)
                return;
            predicate(null);
        }

        protected virtual void OnViewChanging()
        {
        }

        protected virtual void OnViewChanged()
        {
            ActiveViewChanged?.Invoke(this, EventArgs.Empty);
        }

        #region IAppMainWindow Members

        public void ShowView(object model, object controller, Action<bool?> callbackAction)
        {
            // A Page is shown as it is. Any other model is wrapped with its controller in a view
            // context, so it is rendered by a container.
            if (!(model is Page))
                model = new UIViewDataContext(model, controller);
            // The new view is pushed unless a history clear is pending, and callbackAction
            // receives the result when it closes.
            NavigateCore(model, history: true, callbackAction: callbackAction);
        }

        public bool ShowConfirmation(string message)
        {
            // Returns true without asking the user.
            return true;
        }

        #endregion

        #endregion

    }
#pragma warning restore 618

}
