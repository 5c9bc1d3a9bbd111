using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.BindingWrappers;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Controls.Editors;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Utils;
using FenraNix.UI.Windows;
using FenraNix.Utils;
using FenraNix.UI.ViewModels;
using FenraNix.UI.Design.ViewModels.Collections;

namespace FenraNix.UI.Design
{
    public partial class UIViewResolver : IUIViewModelVisitor
    {
        /// <summary>
        /// The model whose layout settings SetChildLayout uses instead of the one it was given; set
        /// by PushRealChild and cleared after one use.
        /// </summary>
        private UIVisualModel _realContent;
        /// <summary>
        /// When SetChildLayout next receives this exact model instance (compared by reference), it
        /// swaps in _realContent. Only one pair is held at a time, so a later PushRealChild
        /// overwrites an unused earlier one.
        /// </summary>
        private UIVisualModel _realContentFor;

        /// <summary>
        /// Supplies the view under construction, the platform factories, the settings and every
        /// registration and binding call; it must be set before any other member is used, because
        /// View, ControlFactory and ControlManager all read through it.
        /// </summary>
        public UIViewBuilder Builder { get; set; }
        protected UIView View => Builder.View;
        /// <summary>
        /// Set by CreateView(UIWindowModel) and read later by label sizing, popup padding and the
        /// tabbed-control choice, so those paths expect CreateView(UIWindowModel) to have run first
        /// on this instance.
        /// </summary>
        protected UIWindowModel WindowModel { get; set; }
        public ControlFactory ControlFactory => Builder.Platform.ControlFactory;
        public ControlManager ControlManager => Builder.Platform.ControlManager;

        protected virtual bool DiagnosticMode => false;
        /// <summary>
        /// The Default* values feed GetContainerPadding and GetContentMargin. The constructor order
        /// is left, top, right, bottom, as the split-layout case in GetContainerPadding shows by
        /// zeroing only the first argument. Each access builds a new Thickness, so overrides may
        /// compute values per call.
        /// </summary>
        protected virtual Thickness DefaultContainerFullPadding => new Thickness(10, 10, 10, 10);
        /// <summary>
        /// Used only when a layout control is the direct content of a window whose model is a
        /// popup.
        /// </summary>
        protected virtual Thickness DefaultPopupPadding => new Thickness(15, 17, 15, 17);
        /// <summary>
        /// Used for layout content inside a non-layout container, and by VisitScrollViewModel for a
        /// layout control placed in a scroll view.
        /// </summary>
        protected virtual Thickness DefaultContainerPadding => new Thickness(5, 7, 5, 7);
        /// <summary>
        /// Chosen by GetContentMargin from the content model or control kind; the text margin's
        /// larger bottom value of 10 leaves space under a text block.
        /// </summary>
        protected virtual Thickness DefaultLabelMargin => new Thickness(2, 3, 0, 0);
        protected virtual Thickness DefaultTextMargin => new Thickness(2, 3, 0, 10);
        protected virtual Thickness DefaultDescriptionMargin => new Thickness(2, 0, 0, 3);
        /// <summary>
        /// The fallback margin for any content that matches none of the more specific cases in
        /// GetContentMargin.
        /// </summary>
        protected virtual Thickness DefaultControlMargin => new Thickness(5, 3, 5, 3);

        /// <summary>
        /// The order of steps matters: WindowModel and View.Logic are set before any Visit method
        /// runs, because VisitTabbedPageModel reads View.Logic.ViewDataCache and VisitLabelModel
        /// reads WindowModel.Layout.
        /// </summary>
        public virtual object CreateView(UIWindowModel model)
        {
            WindowModel = model;
            View.Logic = model.Logic;
            // CreateMenu returns null when there is nothing to show, so Builder.Menu can end up
            // null.
            Builder.Menu = CreateMenu(model.Menu);

            // Shortcuts with neither a command nor a non-empty menu are dropped; when Menu is null
            // the lifted comparison Items.Count > 0 is false, so such a shortcut is skipped rather
            // than failing.
            foreach (var shortcut in model.Shortcuts.Where(x => x.Command != null || x.Menu?.Items.Count > 0))
            {
                // A command wins over a menu when a shortcut has both; only a command-less
                // shortcut gets a context menu, which CreateContextMenu may still return as null.
                var viewShortcut = shortcut.Command != null
                    ? new UIViewShortcut(shortcut.Shortcut, shortcut.Command)
                    : new UIViewShortcut(shortcut.Shortcut, CreateContextMenu(shortcut.Menu));

                // Entries are keyed by the shortcut itself.
                View.Shortcuts.Add(shortcut.Shortcut, viewShortcut);
            }

            // In feature-controller resolve mode only the logic, menu and shortcuts are wanted, so
            // no controls are built and the caller receives null.
            if (Builder.Settings.IsFeatureControllerResolveMode)
                return null;

            // A window is created only at the top level (ViewLevel 0) of a window container; any
            // other container or deeper level gets plain content laid out into
            // Builder.Settings.Container.
            var result = Builder.Settings.Container is IWindowContainer && Builder.Settings.ViewLevel == 0
                ? CreateWindow(model)
                : CreateView(model.View);
            #region SetCustomSettings
            // Custom settings are set by reflection on the result. A property found directly on
            // the result's type wins; otherwise, among same-named interface properties, the one
            // whose type accepts the value comes first, because OrderByDescending on a bool puts
            // true before false. A name that matches nothing is skipped silently.
            foreach (var item in model.CustomViewSettings)
            {
                var prop = TypeUtils.GetProperty(result, item.ControlMemberName, false) ??
                           TypeUtils.GetPropertiesFromInterfaces(result, item.ControlMemberName)
                               .OrderByDescending(x => x.PropertyType.IsInstanceOfType(item.Value))
                               .FirstOrDefault();
                prop?.SetValue(result, item.Value, null);
            }
            #endregion
            #region Sections

            // Each named section is built through Accept and handed to the Builder by name;
            // sections are not added to result itself.
            foreach (var section in model.Sections)
            {
                var sectionContent = Accept(section.View);
                Builder.AddSection(section.Name, sectionContent);
            }
            // When the root is a placeholder and the view has partials plus at least one control
            // with bindings, the placeholder is wrapped in an absolute layout. Example: a root
            // partial view with two bound controls gets the wrapper; one with no bound controls is
            // returned as is.
            if (result is IPlaceholderControl && View.Partials.Count > 0 &&
                View.Controls.Any(x => x.Bindings.Count > 0))
            {
                var absoluteLayout = ControlFactory.CreateAbsoluteLayoutControl();
                RegisterControl(absoluteLayout);
                absoluteLayout.InsertChild(result, null);

                // The wrapper is laid out inside the container first and the placeholder inside
                // the wrapper second, both using the root view model for alignment and margins.
                SetContainerLayout(Builder.Settings.Container, absoluteLayout);
                SetChildLayout(Builder.Settings.Container, absoluteLayout, model.View);

                SetContainerLayout(absoluteLayout, result);
                SetChildLayout(absoluteLayout, result, model.View);

                // The wrapper replaces the placeholder as the value returned to the caller.
                result = absoluteLayout;
            }
            #endregion

            return result;
        }
        /// <summary>
        /// Builds the window, its content, caption and icon, then applies layout state, container
        /// and child layouts, styles and class, and attaches the content last.
        /// </summary>
        protected virtual object CreateWindow(UIWindowModel model)
        {
            var window = CreateWindowInstance(model);
            // The window is registered without a property; controlInfo is the target for the icon
            // and caption bindings, the layout state and the styles below.
            var controlInfo = RegisterRootControl(window, null);
            var windowContent = CreateWindowContent(window, model.View);

            #region Icon
            // Icon precedence: a bound member, then a fixed icon, then the platform default from
            // GetDefaultWindowIcon; a model with no Icon leaves the window's own icon untouched.
            if (model.Icon != null)
            {
                if (model.Icon.IconMember != null)
                    controlInfo.AddBinding("Icon", model.Icon.IconMember, true);
                else if (model.Icon.Icon != null)
                    window.Icon = model.Icon.Icon;
                else window.Icon = GetDefaultWindowIcon();
            }
            #endregion
            #region Caption
            // Caption precedence: a bound member, then non-empty fixed text; with neither, the
            // window keeps its own caption.
            if (model.Caption != null)
            {
                if (model.Caption.TextMember != null)
                    controlInfo.AddBinding("Caption", model.Caption.TextMember, true);
                else if (!model.Caption.Text.IsEmpty)
                    window.Caption = model.Caption.Text.ToString();
            }
            #endregion

            // The model argument is null, so RegisterControlLayoutState uses its defaults: key
            // prefix on, no explicit key, and "Window" as the suffix.
            RegisterControlLayoutState(controlInfo, null, "Window");
            SetContainerLayout(window, windowContent);
            SetChildLayout(window, windowContent, model.View);
            // SetWindowLayout does nothing here; it is a hook for derived resolvers.
            SetWindowLayout(window, model.View, windowContent);

            if (model.Style != null)
                ApplyControlStyles(model.Style, controlInfo);
            if (!model.Class.IsEmpty)
                ApplyControlClass(model.Class, controlInfo);

            // The content is attached only after its padding, alignment and margins have been set.
            window.Content = windowContent;

            return window;
        }

        /// <summary>
        /// Hook for derived resolvers that need to wrap or replace the window's content; here it
        /// simply visits the model.
        /// </summary>
        protected virtual object CreateWindowContent(IWindow window, UIVisualModel model) => Accept(model);

        #region Common
        /// <summary>
        /// Builds content for a non-window container; the optional menu wrapper is used only when
        /// the logic's ExperimentalFlags contains "WrapInMenuContainer" and the factory can create
        /// one, otherwise the plain content is kept.
        /// </summary>
        protected virtual object CreateView(UIVisualModel model)
        {
            // Read before visiting so the container used for layout is the one configured when
            // this call started.
            var container = Builder.Settings.Container;

            var result = Accept(model);
            if (View.Logic.ExperimentalFlags.Contains("WrapInMenuContainer"))
            {
                var menuContainer = ControlFactory.CreateContentControlWithMenu();
                if (menuContainer != null)
                {
                    menuContainer.Content = result;
                    // Content is laid out inside the menu wrapper, and the wrapper then becomes
                    // the result that is laid out in the container below.
                    SetContainerLayout(menuContainer, result);
                    SetChildLayout(menuContainer, result, model);

                    result = menuContainer;
                }
            }

            // The container may be null or lack a layout controller; SetContainerLayout then
            // returns without doing anything, while SetChildLayout still sets the result's own
            // alignment and margins.
            SetContainerLayout(container, result);
            SetChildLayout(container, result, model);

            return result;
        }
        /// <summary>
        /// Returns null for a null model, a model with no sections, or when every section is empty
        /// after dropping items that resolve to null. Example: one section whose only item is a
        /// group with no resolvable buttons yields null rather than an empty menu.
        /// </summary>
        protected virtual MenuSource CreateMenu(UIMenuModel menu)
        {
            if (menu == null) return null;
            if (menu.Sections.Count == 0) return null;

            // Items are resolved per section and nulls removed before the section-level filter, so
            // a section survives only if at least one item resolved.
            var sections = menu.Sections
                .Select(x => new MenuSourceSection(x.Section, x.Items
                    .Select(MenuResolve)
                    .Where(y => y != null)
                    .ToList()))
                .Where(x => x.Items.Count > 0)
                .ToList();

            var result = new MenuSource(sections);
            if (result.Sections.Count == 0)
                return null;

            return result;
        }
        /// <summary>
        /// Returns null only for a null or empty model; a model whose items all resolve to null
        /// still produces a ContextMenuSource with an empty list.
        /// </summary>
        protected virtual ContextMenuSource CreateContextMenu(UIContextMenuModel menu)
        {
            if (menu == null) return null;
            if (menu.Items.Count == 0) return null;

            return new ContextMenuSource(menu.Items
                .Select(MenuResolve)
                .Where(x => x != null)
                .ToList());
        }
        /// <summary>
        /// Converts one menu model item, recursing into groups. Buttons are bound to their command
        /// through the Builder, groups without any resolvable child return null so their parent
        /// drops them, and any other item type throws NotSupportedException, which reaches Accept
        /// when this runs during a visit.
        /// </summary>
        private MenuSourceItem MenuResolve(UIMenuItemModel item)
        {
            MenuSourceItem element;

            switch (item)
            {
                case UIMenuButtonModel button:
                    // The button's command is bound through the Builder instead of being copied
                    // onto the element, so command state is managed by the binding.
                    element = new MenuSourceButton
                    {
                        Shortcut = button.Shortcut,
                    };
                    Builder.AddCommandBinding(element, button.Command);
                    break;

                case UIMenuGroupModel group:
                    var groupElement = new MenuSourceGroup(group.Items
                        .Select(MenuResolve)
                        .Where(x => x != null)
                        .ToList());
                    // The empty check happens before the group binding is registered, so a dropped
                    // group leaves no binding behind.
                    if (groupElement.Items.Count == 0)
                        return null;

                    Builder.AddCommandGroupBinding(groupElement, group.Group);
                    element = groupElement;
                    break;

                default:
                    throw new NotSupportedException();
            }

            // Order is copied for every resolved element, after the type-specific work.
            element.Order = item.Order;

            // Metadata is attached only to primary items or items with a subgroup; its first
            // argument is always true here, also for a non-primary item that only has a subgroup.
            if (item.IsPrimary || !string.IsNullOrEmpty(item.Subgroup))
                element.Metadata = new MenuSourceItemMetadata(true, item.Subgroup);

            return element;
        }
        #endregion
        #region Pages
        protected virtual object VisitContentPageModel(UIContentPageModel model) => Accept(model.Content);
        /// <summary>
        /// Builds a tab control whose pages come from the model. A full view uses the navigation
        /// tab control and a partial view the plain one, and the control is registered lazily, only
        /// when the active-page binding or the read-access binding calls tabsInfo().
        /// </summary>
        protected virtual object VisitTabbedPageModel(UIMultiPageModel model)
        {
            var tabs = !model.IsPartial ? ControlFactory.CreateNavTabbedControl() : ControlFactory.CreateTabbedControl();
            var tabsInfo = LazyRegisterRootControl(tabs);

            // Maps each created page to its model name; the lambdas below capture this dictionary,
            // so they also see pages added later in the loop.
            var names = new Dictionary<ITabbedPage, string>();
            // The active page comes from the model member or, failing that, from a cache property
            // keyed by the model name, so the selection is kept in the view data cache; when both
            // yield null no binding is made.
            var activePage = model.ActivePageMember ?? View.Logic.ViewDataCache.CreateCacheProperty<string>(model.Name);
            if (activePage != null)
            {
                // The getter returns the active page's name, or "#index" for a page without a
                // name, or null when no page is active or the page is not in Pages. Example: an
                // active third page with an empty name gives "#2".
                var property = new DelegatePropertyDescriptor(typeof(ITabbedControl), typeof(string), "ActivePageName",
                    c =>
                    {
                        var tabsControl = (ITabbedControl)c;
                        var page = tabsControl.ActivePage;
                        if (page == null) return null;

                        var name = names.TryGetValueDefault(page);
                        if (!string.IsNullOrEmpty(name)) return name;

                        var index = tabsControl.Pages.IndexOf(page);
                        if (index < 0) return null;

                        return $"#{index}";
                    },
                    (c, v) =>
                    {
                        // The setter ignores null or empty values, does nothing while the control
                        // is already switching pages, skips the lookup when the active page
                        // already has that name, and otherwise activates the first page with a
                        // matching name in the dictionary; a "#n" value only matches a page
                        // literally named that way.
                        var name = v as string;
                        if (string.IsNullOrEmpty(name)) return;

                        var tabsControl = (ITabbedControl)c;
                        if (tabsControl.IsActivePageChanging) return;

                        var page = tabsControl.ActivePage;
                        if (page != null && names.TryGetValueDefault(page) == name) return;

                        page = tabsControl.Pages.FirstOrDefault(x => names.TryGetValueDefault(x) == name);
                        if (page != null)
                            tabsControl.ActivePage = page;
                    })
                {
                    // Change notifications come from ActivePageChanged, so the bound member
                    // follows the user's tab switches.
                    AddValueChangedDelegate = (c, h) => ((ITabbedControl)c).ActivePageChanged += h,
                    RemoveValueChangedDelegate = (c, h) => ((ITabbedControl)c).ActivePageChanged -= h
                };

                // The last argument is the one-way flag used throughout this class; false makes
                // this binding two-way, so the model can also switch tabs.
                tabsInfo().AddBinding(property, activePage, false);
            }
            foreach (var page in model.Pages)
            {
                // Pages are created by the tab control itself, registered as roots, and named
                // before their content is built.
                var tabPage = tabs.CreatePage();
                var tabPageInfo = RegisterRootControl(tabPage, null);

                names.Add(tabPage, page.Name);

                #region Caption
                // ToPropertyDescriptor yields a bound member when the title has one; otherwise
                // non-empty fixed text is set once, and an empty title leaves the caption
                // unchanged.
                if (page.Title != null)
                {
                    var titleProperty = page.Title.ToPropertyDescriptor();
                    if (titleProperty != null)
                        tabPageInfo.AddBinding("Caption", titleProperty, true);
                    else if (!page.Title.Text.IsEmpty)
                        tabPage.Caption = page.Title.Text.ToString();
                }
                #endregion
                #region Icon
                if (page.Icon != null)
                {
                    var iconProperty = page.Icon.ToPropertyDescriptor();
                    if (iconProperty != null)
                        tabPageInfo.AddBinding("Icon", iconProperty, true);
                    else if (page.Icon.Icon != null)
                        tabPage.Icon = page.Icon.Icon;
                }
                #endregion

                // The page model itself is visited, so each page's content goes through Accept and
                // gets its own variant bindings.
                var pageContent = Accept(page);
                SetContainerLayout(tabPage, pageContent);
                SetChildLayout(tabPage, pageContent, page);
                tabPage.Content = pageContent;

                // Each page gets its own read/write variant binding, applied to the tab page
                // rather than to its content.
                Builder.AddVariantBinding(tabPageInfo, page.ReadAccess, page.WriteAccess);

                tabs.Pages.Add(tabPage);
            }

            #region ReadAccess
            // Only a partial tab set with a read-access member gets a binding on the whole
            // control; the lambda call here registers the control if nothing registered it yet.
            if (model.IsPartial && model.ReadAccess?.Member != null)
                Builder.AddVariantBinding(tabsInfo(), model.ReadAccess, null);
            #endregion

            return tabs;
        }
        /// <summary>
        /// Builds a split layout with a navigation bar on the left and a switch-content control on
        /// the right that shows one page at a time. All three factories are called first, and if
        /// any returns null the whole model is built as ordinary tabs instead.
        /// </summary>
        protected virtual object VisitNavigationTabbedPageModel(UIMultiPageModel model)
        {
            var splitLayout = Builder.Platform.ControlFactory.CreateSplitLayoutControl();
            var navView = ControlFactory.CreateNavBarControl();
            var switchView = ControlFactory.CreateSwitchContentControl();

            if (splitLayout == null || navView == null || switchView == null)
                return VisitTabbedPageModel(model);

            RegisterControl(splitLayout);

            var navViewInfo = RegisterRootControl(navView, null);
            var switchViewInfo = RegisterRootControl(switchView, null);

            // Keyed by each page's content object, because the switch control reports its active
            // child rather than a navigation item.
            var names = new Dictionary<object, string>();

            // Re-lays out the page inside the switch control, marks the item active and shows the
            // page, all inside one layout update section so the changes are applied together.
            void UpdateNavPage(UIPageModel navPage, INavBarItem item, object pageContent)
            {
                using (ControlManager.CreateLayoutUpdateSection(switchView, true))
                {
                    SetContainerLayout(switchView, pageContent);
                    SetChildLayout(switchView, pageContent, navPage);
                    navView.ActiveItem = item;
                    switchView.ActiveChild = pageContent;
                }
            }

            // A single expanded group without a caption holds every navigation item.
            var group = navView.CreateGroup();
            group.Expanded = true;
            group.Caption = null;

            // All pages are built up front; the first page is shown immediately and the others on
            // click.
            for (var i = 0; i < model.Pages.Count; i++)
            {
                var page = model.Pages[i];
                var content = Accept(page);
                SetContainerLayout(switchView, content);
                SetChildLayout(switchView, content, page);

                #region ReadAccess
                // Builder.GetViewControl looks up the registration info of the built content so
                // the page's read/write variant binding can target it.
                var contentInfo = Builder.GetViewControl(content);
                Builder.AddVariantBinding(contentInfo, page.ReadAccess, page.WriteAccess);
                #endregion

                names.Add(content, page.Name);

                var navItem = navView.CreateItem();
                #region Caption
                if (page.Title != null)
                {
                    var titleProperty = page.Title.ToPropertyDescriptor();
                    // Navigation items are not registered themselves, so their caption and icon
                    // bindings are owned by the navigation bar's info but target the item.
                    if (titleProperty != null)
                        navViewInfo.AddBindingWithDifferentTarget(navItem, "Caption", titleProperty, true);
                    else if (!page.Title.Text.IsEmpty)
                        navItem.Caption = page.Title.Text.ToString();
                }
                #endregion
                #region Icon
                if (page.Icon != null)
                {
                    var iconProperty = page.Icon.ToPropertyDescriptor();
                    if (iconProperty != null)
                        navViewInfo.AddBindingWithDifferentTarget(navItem, "Icon", iconProperty, true);
                    else if (page.Icon.Icon != null)
                        navItem.Icon = page.Icon.Icon;
                }
                #endregion

                if (i == 0)
                    UpdateNavPage(page, navItem, content);

                // page, navItem and content are declared inside the loop body, so each click
                // handler captures its own iteration's values rather than the last ones.
                navItem.Click += (a, b) => UpdateNavPage(page, navItem, content);

                group.Items.Add(navItem);
                // Content is inserted into the switch control after its layout was set and after
                // the first page was activated.
                switchView.InsertChild(content, null);
            }

            navView.Groups.Add(group);
            navView.FindPanelVisible = false;

            #region ActivePage
            // The active page follows the same source rule as in VisitTabbedPageModel: model
            // member first, then a cache property named after the model.
            var activePage = model.ActivePageMember ?? View.Logic.ViewDataCache.CreateCacheProperty<string>(model.Name);
            if (activePage != null)
            {
                var property = new DelegatePropertyDescriptor(typeof(ISwitchContentControl), typeof(string), "ActivePageName",
                    c =>
                    {
                        // The getter returns the name recorded for the active child, or null when
                        // no child is active or the child is unknown.
                        var activeChild = ((ISwitchContentControl)c).ActiveChild;
                        if (activeChild == null) return null;

                        return names.TryGetValueDefault(activeChild);
                    },
                    (c, v) =>
                    {
                        // The setter ignores null or empty names and activates the first child
                        // whose recorded name matches; an unknown name leaves the current child
                        // showing.
                        var control = (ISwitchContentControl)c;

                        var name = v as string;
                        if (string.IsNullOrEmpty(name)) return;

                        var page = control.GetChildren().Cast<object>()
                            .FirstOrDefault(x => names.TryGetValueDefault(x) == name);
                        if (page != null)
                            control.ActiveChild = page;
                    })
                {
                    AddValueChangedDelegate = (c, h) => ((ISwitchContentControl)c).ActiveChildChanged += h,
                    RemoveValueChangedDelegate = (c, h) => ((ISwitchContentControl)c).ActiveChildChanged -= h,
                };
                switchViewInfo.AddBinding(property, activePage, false);
            }
            #endregion

            #region Layout
            // The fixed sizes are multiplied by factor; with factor 1 they stay 200 for the
            // splitter position, 140 for the minimum height and 250 for the height.
            var factor = 1d;

            // The splitter is hidden, so the navigation pane keeps its fixed position. The two
            // casts below expect the split layout's visual controller to implement
            // IControlLayoutController.
            splitLayout.SplitterVisible = false;
            splitLayout.SplitterPosition = (int)(200 * factor);
            ((IControlLayoutController)splitLayout.VisualController).MinHeight = (int)(140 * factor);
            ((IControlLayoutController)splitLayout.VisualController).Height = (int)(250 * factor);

            // Each pane gets the same padding and child-layout treatment as any other container
            // before its content is attached.
            SetContainerLayout(splitLayout.Panel1, navView);
            SetChildLayout(splitLayout.Panel1, navView, model);
            splitLayout.Panel1.Content = navView;

            SetContainerLayout(splitLayout.Panel2, switchView);
            SetChildLayout(splitLayout.Panel2, switchView, model);
            splitLayout.Panel2.Content = switchView;
            #endregion

            return splitLayout;
        }
        /// <summary>
        /// Carousel pages are rendered as ordinary tabs.
        /// </summary>
        protected virtual object VisitCarouselPageModel(UIMultiPageModel model) => VisitTabbedPageModel(model);
        /// <summary>
        /// Workspace and widget pages share one builder and differ only in the dock view type.
        /// </summary>
        protected virtual object VisitWorkspacePageModel(UIMultiPageModel model) => CreateDockDocumentManager(model, DockViewType.Tabbed);
        protected virtual object VisitWidgetsPageModel(UIMultiPageModel model) => CreateDockDocumentManager(model, DockViewType.Widget);
        /// <summary>
        /// Builds a dock manager with one non-closable page per model page, falling back to
        /// VisitTabbedPageModel when the platform has no dock control. The view type is set only
        /// when the control also implements IDockManagerControl.
        /// </summary>
        private object CreateDockDocumentManager(UIMultiPageModel model, DockViewType viewType)
        {
            var manager = ControlFactory.CreateDockPagesControl();
            if (manager == null) return VisitTabbedPageModel(model);

            #region Base
            var viewInfo = RegisterRootControl(manager, null);
            manager.AllowPageClose = false;
            if (manager is IDockManagerControl docControl)
                docControl.ViewType = viewType;
            #endregion

            // The layout state uses the default settings and the "Workspace" suffix, because no
            // data control model is available here.
            RegisterControlLayoutState(viewInfo, null, "Workspace");

            foreach (var page in model.Pages)
            {
                var element = manager.CreatePage(page.Name);
                // Page info is registered lazily, only if a caption binding needs it.
                var elementInfo = LazyRegisterRootControl(element);

                #region Caption
                // Caption precedence: a bound member, then non-empty fixed text, then the page
                // name, so every dock page gets a caption whenever the page has a Title.
                if (page.Title != null)
                {
                    if (page.Title.TextMember != null)
                    {
                        var defaultText = page.Title.Text;
                        var sourceMember = page.Title.TextMember;

                        // Wraps the member's getter so a null value falls back to the fixed text;
                        // the wrapper keeps the member's component type, type and name.
                        var textMember = new DelegatePropertyDescriptor(sourceMember.ComponentType, sourceMember.Type, sourceMember.Name,
                            x => sourceMember.Getter(x) ?? defaultText);
                        elementInfo().AddBinding("Caption", textMember, true);
                    }
                    else if (!page.Title.Text.IsEmpty)
                        element.Caption = page.Title.Text.ToString();
                    else element.Caption = page.Name;
                }
                #endregion

                // Content is laid out in the dock page before it is attached and before the page
                // is added to the manager.
                var content = Accept(page);
                SetContainerLayout(element, content);
                SetChildLayout(element, content, page);
                element.Content = content;

                manager.Pages.Add(element);
            }

            // Unlike the tab variants, this binding is only made when the model has an explicit
            // active-page member; there is no cache fallback.
            if (model.ActivePageMember != null)
            {
                // The getter reports the active page's Id, which CreatePage received as the page
                // name. The setter ignores null or empty values and pages that are already active,
                // then activates the first page whose Id matches.
                var property = new DelegatePropertyDescriptor(typeof(IDockManagerControl), typeof(string),
                    "ActiveDocumentName",
                    c => ((IDockManagerControl)c).ActivePage?.Id,
                    (c, v) =>
                    {
                        var name = v as string;
                        if (string.IsNullOrEmpty(name)) return;

                        var dockControl = (IDockManagerControl)c;
                        var page = dockControl.ActivePage;
                        if (page != null && page.Id == name) return;

                        page = dockControl.Pages.FirstOrDefault(x => x.Id == name);
                        if (page != null)
                            page.Activate();
                    })
                {
                    // Change notifications come from ActivePageChanged, so the two-way binding
                    // follows the user's page switches.
                    AddValueChangedDelegate = (c, h) => ((IDockManagerControl)c).ActivePageChanged += h,
                    RemoveValueChangedDelegate = (c, h) => ((IDockManagerControl)c).ActivePageChanged -= h,
                };
                viewInfo.AddBinding(property, model.ActivePageMember, false);
            }

            return manager;
        }
        #endregion
        #region Layouts
        /// <summary>
        /// Copies the row and column definitions, then places each child at its cell with its
        /// spans. When UseContainers is set and the platform can make a scroll view, each child is
        /// wrapped in one that occupies the cell and the child fills it.
        /// </summary>
        protected virtual object VisitGridLayoutModel(UIGridLayoutModel model)
        {
            var grid = ControlFactory.CreateGridLayoutControl();
            RegisterControl(grid);

            foreach (var rowDefinition in model.RowDefinitions)
                grid.RowDefinitions.Add(grid.CreateRowDefinition(rowDefinition));

            foreach (var columnDefinition in model.ColumnDefinitions)
                grid.ColumnDefinitions.Add(grid.CreateColumnDefinition(columnDefinition));

            foreach (var child in model.Children)
            {
                IScrollViewControl container;

                // The assignment inside the condition leaves container null on platforms without a
                // scroll view, and the child then falls through to direct placement below.
                if (model.UseContainers && (container = ControlFactory.CreateScrollViewControl()) != null)
                {
                    RegisterControl(container);
                    // The scroll container is laid out in the grid using the child's model, so the
                    // child's auto-size and height settings apply to the cell's container.
                    SetChildLayout(grid, container, child.Content);
                    grid.InsertChild(container, child.Column, child.Row, child.ColumnSpan, child.RowSpan);

                    var childControl = Accept(child.Content);
                    // A fresh frame model with AutoSize false makes the child Fill its scroll
                    // container, and GetContentMargin then chooses its margin from the control
                    // kind.
                    SetChildLayout(container, childControl, new UIFrameViewModel { AutoSize = false });
                    container.Content = childControl;
                    // Skips the direct placement so the child is not also inserted into the grid.
                    continue;
                }

                {
                    var childControl = Accept(child.Content);
                    SetChildLayout(grid, childControl, child.Content);
                    grid.InsertChild(childControl, child.Column, child.Row, child.ColumnSpan, child.RowSpan);
                }
            }
            return grid;
        }
        protected virtual object VisitStackLayoutModel(UIStackLayoutModel model)
        {
            // More than one child that is not auto-size sends the model through
            // ConvertToGridLayoutModel and visits the resulting grid instead. Example: children
            // [auto, fill, fill] take the grid route, while [auto, fill, auto] stays a stack.
            if (model.Children.Count(x => !x.AutoSize) > 1)
                return Accept(model.ConvertToGridLayoutModel());

            var controlManager = ControlFactory.CreateStackLayoutControl();
            RegisterControl(controlManager);

            #region Children
            foreach (var child in model.Children)
            {
                var childControl = Accept(child);
                // Each child is laid out with its own model before it is added to the stack.
                SetChildLayout(controlManager, childControl, child);
                controlManager.Children.Add(childControl);
            }
            #endregion

            return controlManager;
        }
        /// <summary>
        /// Builds a wrap layout in the model's direction; children are added as built, without
        /// SetChildLayout, so they keep the alignment and margins they already had.
        /// </summary>
        protected virtual object VisitWrapLayoutModel(UIWrapLayoutModel model)
        {
            var controlManager = ControlFactory.CreateWrapLayoutControl();
            RegisterControl(controlManager);

            controlManager.Direction = model.Direction;

            #region Children
            foreach (var child in model.Children)
            {
                var childControl = Accept(child);
                controlManager.Children.Add(childControl);
            }
            #endregion

            return controlManager;
        }
        #endregion
        #region UIContentViewModel
        protected virtual object VisitContentViewModel(UIContentViewModel model)
        {
            return Accept(model.Content);
        }
        #endregion
        #region UIScrollViewModel
        /// <summary>
        /// Returns the content directly when it fills its space and the model sets no minimum size,
        /// because no scroll view is needed then. Otherwise it builds a scroll view with the
        /// model's auto-scroll minimum sizes; a null content gives an empty scroll view.
        /// </summary>
        protected virtual object VisitScrollViewModel(UIScrollViewModel model)
        {
            var contentModel = model.Content;
            if (contentModel != null && !contentModel.AutoSize && !model.HasMinSize)
                return Accept(contentModel);

            var container = ControlFactory.CreateScrollViewControl();
            RegisterControl(container);
            container.AutoScrollMinWidth = model.MinWidth;
            container.AutoScrollMinHeight = model.MinHeight;

            if (contentModel != null)
            {
                var content = Accept(contentModel);
                var contentLayout = GetControlLayout(content);
                if (contentLayout != null)
                {
                    // Auto-size content docks to the top: a negative Height means automatic (NaN),
                    // a positive one is fixed and zero leaves the height as it was. Example:
                    // Height -1 gives DockTop with NaN height; Height 120 gives DockTop with
                    // height 120.
                    if (contentModel.AutoSize)
                    {
                        contentLayout.Alignment = ControlLayoutAlignment.DockTop;
                        if (contentModel.Height < 0)
                            contentLayout.Height = double.NaN;
                        else if (contentModel.Height > 0)
                            contentLayout.Height = contentModel.Height;
                    }
                    else contentLayout.Alignment = ControlLayoutAlignment.Fill;

                    // A layout control inside the scroll view gets DefaultContainerPadding,
                    // because SetContainerLayout is not called on this path.
                    if (content is ILayoutControl)
                        contentLayout.Padding = DefaultContainerPadding;
                }

                container.Content = content;
            }

            return container;
        }

        #endregion
        #region UIGroupViewModel
        /// <summary>
        /// Without a visible label the group adds no control of its own: its content is returned
        /// with the group's variant bindings. Show is a nullable flag here, so only an explicit
        /// false hides an otherwise displayable label.
        /// </summary>
        protected virtual object VisitGroupViewModel(UIGroupViewModel model)
        {
            if (model.Label == null || !model.Label.HasDisplay || model.Label.Show == false)
            {
                // Thrown inside a visit, this exception is caught by Accept and turned into an
                // error control.
                if (model.Content == null)
                    throw new Exception("Empty group.");

                var result = Accept(model.Content);

                #region ReadAccess
                if (model.ReadAccess?.Member != null || model.WriteAccess?.Member != null)
                {
                    var info = Builder.GetViewControl(result);
                    Builder.AddVariantBinding(info, model.ReadAccess, model.WriteAccess);
                }
                #endregion

                // Pushed after the content is built: a nested label-less group pushes its own pair
                // while being visited, and pushing first would let that overwrite this one. The
                // caller's next SetChildLayout for this group model then uses the inner content's
                // layout settings.
                PushRealChild(model, model.Content);

                return result;
            }

            // Border hiding comes from the UIViewAttribute on the context model and defaults to
            // false when the attribute is absent.
            var hideGroupBorder = Builder.ContextDescriptor.Model.GetAttribute<UIViewAttribute>()?.HideGroupBorder ?? false;
            var container = hideGroupBorder ? ControlFactory.CreateGroupPanelControlWithoutBorder() : ControlFactory.CreateGroupPanelControl();
            // The group panel is registered lazily, only if the caption binding or the variant
            // binding needs it.
            var containerInfo = LazyRegisterRootControl(container);
            var controlLayout = GetControlLayout(container);

            #region Title
            // A bound caption falls back to the fixed text when the member returns null; without a
            // member the fixed text is set once.
            if (model.Label.Display.TextMember != null)
            {
                var defaultText = model.Label.Display.Text;
                var sourceMember = model.Label.Display.TextMember;

                var textMember = new DelegatePropertyDescriptor(
                    sourceMember.ComponentType,
                    sourceMember.Type,
                    sourceMember.Name,
                    x => sourceMember.Getter(x) ?? defaultText);
                containerInfo().AddBinding("Caption", textMember, true);
            }
            else container.Caption = model.Label.Display.Text.ToString();

            // A context menu is attached only when the panel supports one and the model's menu has
            // items.
            if (container is IControlWithContextMenu cwm && model.ContextMenu?.Items.Count > 0)
            {
                var menu = CreateContextMenu(model.ContextMenu);
                if (menu != null)
                    Builder.AddContextMenuBinding(cwm, menu);
            }
            #endregion

            // On non-web platforms a bordered group gets padding of 5 left, 5 top, 5 right and 7
            // bottom, and a borderless group none.
            if (Builder.Platform.Kind != UIPlatformKind.Web)
            {
                controlLayout.Padding = hideGroupBorder ? Thickness.Empty : new Thickness(5, 5, 5, 7);
            }

            #region Content
            // The content gets the same dock-top or fill rules as in VisitScrollViewModel, set
            // directly here rather than through SetChildLayout, so no margin is applied to it.
            if (model.Content != null)
            {
                var content = Accept(model.Content);
                var contentLayout = GetControlLayout(content);
                if (contentLayout != null)
                {
                    if (model.Content.AutoSize)
                    {
                        contentLayout.Alignment = ControlLayoutAlignment.DockTop;
                        if (model.Content.Height < 0)
                            contentLayout.Height = double.NaN;
                        else if (model.Content.Height > 0)
                            contentLayout.Height = model.Content.Height;
                    }
                    else contentLayout.Alignment = ControlLayoutAlignment.Fill;
                }
                container.Content = content;
            }
            #endregion
            #region ReadAccess
            // The variant binding targets the group panel, so read and write access control the
            // whole group including its caption.
            if (model.ReadAccess?.Member != null || model.WriteAccess?.Member != null)
                Builder.AddVariantBinding(containerInfo(), model.ReadAccess, model.WriteAccess);
            #endregion

            return container;
        }
        #endregion
        /// <summary>
        /// The page takes the view's read and write access only where it has none of its own; this
        /// writes to the page model, so the values stay on it after the call.
        /// </summary>
        protected virtual object VisitPageViewModel(UIPageViewModel model)
        {
            model.Page.ReadAccess = model.Page.ReadAccess ?? model.ReadAccess;
            model.Page.WriteAccess = model.Page.WriteAccess ?? model.WriteAccess;

            return Accept(model.Page);
        }
        #region Collection specific models

        /// <summary>
        /// The collection wrapper models only render their content; any filter or detail logic
        /// lives elsewhere.
        /// </summary>
        protected virtual object VisitCollectionMasterDetailViewModel(UICollectionMasterDetailViewModel model)
        {
            return Accept(model.Content);
        }
        protected virtual object VisitCollectionWithFiltersViewModel(UICollectionWithFiltersViewModel model)
        {
            return Accept(model.Content);
        }

        /// <summary>
        /// Returns a placeholder partial whose source is the list's focused item, or, when
        /// DetailsViewMember is set, that member read from the focused item. Example:
        /// DetailsViewMember "Address" with a focused customer gives that customer's Address, and
        /// no focused row gives null.
        /// </summary>
        protected virtual object CreateListControlDetails(UIDataControlModel model, CollectionControlSettings settings, IListBaseControl listControl)
        {
            var placeholder = Builder.Platform.ControlFactory.CreatePlaceholderControl();
            RegisterControl(placeholder);

            Func<object, object> getMemberValue = c => listControl.FocusedItem;
            if (!string.IsNullOrEmpty(settings.DetailsViewMember))
                getMemberValue = c =>
                {
                    var focusedRow = listControl.FocusedItem;
                    return focusedRow != null ? TypeUtils.TryGetPropertyValue(focusedRow, settings.DetailsViewMember, false) : null;
                };

            // The descriptor has no component type and is named after the data property plus
            // ".FocusedRow"; FocusedItemChanged drives its change notifications, so the partial
            // view follows the list's focus, and the setter writes the value back to the list.
            var property = new DelegatePropertyDescriptor(null, typeof(object), model.Property.Name + ".FocusedRow", getMemberValue, (c, v) => listControl.FocusedItem = v)
            {
                AddValueChangedDelegate = (c, e) => listControl.FocusedItemChanged += e,
                RemoveValueChangedDelegate = (c, e) => listControl.FocusedItemChanged -= e
            };

            Builder.AddPartial(property, placeholder);

            return placeholder;
        }

        #endregion
        #region UILabelModel
        /// <summary>
        /// Label size limits depend on the window layout: labels on top get only a maximum height
        /// of 48, while side labels get a minimum width of 45, a maximum height of 100 and a
        /// maximum width of 250.
        /// </summary>
        protected virtual object VisitLabelModel(UILabelModel model)
        {
            var display = model.Text;
            var link = model.Link;
            var style = model.Style;

            var control = ControlFactory.CreateLabelControl();
            // The label is registered only if one of the bindings below is added.
            Func<UIViewControl> controlInfo = LazyRegisterRootControl(control);
            var controlLayout = GetControlLayout(control);

            if (WindowModel.Layout.LabelsOnTop)
                controlLayout.MaxHeight = 48;
            else
            {
                controlLayout.MinWidth = 45;
                controlLayout.MaxHeight = 100;
                controlLayout.MaxWidth = 250;
            }

            #region Text
            // Bound text gets the format through WithTextFormat; fixed text is formatted once here
            // with ErrorSafeFormat when a format is given, otherwise used as is.
            if (display != null && !display.IsEmpty)
            {
                if (display.TextMember != null)
                {
                    controlInfo().AddBinding("Text", display.TextMember, true)
                        .WithTextFormat(model.TextFormat);
                }
                else
                {
                    control.Text = !string.IsNullOrEmpty(model.TextFormat)
                        ? model.TextFormat.ErrorSafeFormat(display.Text.ToString())
                        : display.Text.ToString();
                }
            }
            #endregion
            #region Link
            // Links are applied through ApplyLink with the label's related property as the root
            // value for a link provider.
            if (link != null && !link.IsEmpty)
                ApplyLink(controlInfo, control, link, model.RelatedProperty);
            #endregion
            #region Style
            // For both color and font a bound member wins; otherwise a non-default fixed value is
            // set once, and a default value leaves the control unchanged.
            if (style != null)
            {
                if (style.ColorMember != null)
                    controlInfo().AddBinding("Color", style.ColorMember, true);
                else if (!style.Color.IsDefault)
                    control.Color = style.Color;

                if (style.FontMember != null)
                    controlInfo().AddBinding("Font", style.FontMember, true);
                else if (!style.Font.IsDefault)
                    control.Font = style.Font;
            }
            #endregion

            return control;
        }
        #endregion
        #region UIButtonModel
        protected virtual object VisitButtonModel(UIButtonModel model)
        {
            // The null-coalescing operator binds more loosely than ||, so ImageOnly wins when set
            // and otherwise the button is icon-only when its text is missing or empty. Example:
            // ImageOnly null with text "Save" gives false; ImageOnly true gives true whatever the
            // text.
            var iconOnly = model.ImageOnly ?? model.Text == null || model.Text.IsEmpty;

            var buttton = ControlFactory.CreateButtonControl();
            var buttonLayout = GetControlLayout(buttton);
            var buttonInfo = LazyRegisterRootControl(buttton);
            // A minimum height of 21 keeps the button usable when it has only an icon.
            buttonLayout.MinHeight = 21;
            buttton.IconOnly = iconOnly;

            #region Icon
            buttton.Icon = model.Image?.Icon;
            #endregion
            #region Text
            // The comparison with false also covers a null Text, so no caption is set for a
            // missing or empty text or an icon-only button.
            if (!iconOnly && model.Text?.IsEmpty==false)
            {
                if (model.Text.TextMember != null)
                    buttonInfo().AddBinding("Caption", model.Text.TextMember, true);
                else buttton.Caption = model.Text.Text.ToString();
            }
            #endregion
            #region Command
            // The click event is bound only when the command model actually carries a command.
            if (model.Command?.Command != null)
                Builder.AddActionBinding(buttton, nameof(buttton.Click), model.Command);
            #endregion

            return buttton;
        }
        #endregion
        #region UIToolboxModel
        /// <summary>
        /// Builds a toolbox menu limited to MaximumItems, with the model's menu attached through a
        /// context menu binding when CreateContextMenu returns one.
        /// </summary>
        protected virtual object VisitToolboxModel(UIToolboxModel model)
        {
            var toolbox = ControlFactory.CreateToolboxMenuControl();
            RegisterRootControl(toolbox, null);

            toolbox.MaximumItems = model.MaximumItems;

            var menu = CreateContextMenu(model.Menu);
            if (menu != null)
                Builder.AddContextMenuBinding(toolbox, menu);

            return toolbox;
        }
        #endregion
        #region UITextModel
        protected virtual object VisitTextModel(UITextModel model)
        {
            var textControl = ControlFactory.CreateTextControl();
            Func<UIViewControl> controlInfo = LazyRegisterRootControl(textControl);

            // A bound member wins over fixed text; an empty or missing text leaves the control's
            // text unchanged.
            var display = model.Text;
            if (display != null && !display.IsEmpty)
            {
                if (display.TextMember != null)
                    controlInfo().AddBinding("Text", display.TextMember, true);
                else textControl.Text = display.Text.ToString();
            }

            // Text controls always dock to the top with an automatic (NaN) height, so they grow
            // with their content.
            var layout = GetControlLayout(textControl);
            layout.Alignment = ControlLayoutAlignment.DockTop;
            layout.Height = double.NaN;

            // Style follows the same precedence as for labels: a bound member first, then a
            // non-default fixed value.
            var style = model.Style;
            if (style != null)
            {
                if (style.ColorMember != null)
                    controlInfo().AddBinding("Color", style.ColorMember, true);
                else if (!style.Color.IsDefault)
                    textControl.Color = style.Color;

                if (style.FontMember != null)
                    controlInfo().AddBinding("Font", style.FontMember, true);
                else if (!style.Font.IsDefault)
                    textControl.Font = style.Font;
            }

            return textControl;
        }
        #endregion
        #region UISearchBarModel
        protected virtual object VisitSearchBarModel(UISearchBarModel model)
        {
            var searchBar = ControlFactory.CreateSearchBarControl();
            var searchBarInfo = LazyRegisterRootControl(searchBar);

            #region Text
            // The last argument false makes this a two-way binding, so typed text flows back to
            // the model member.
            if (model.TextMember != null)
                searchBarInfo().AddBinding("Value", model.TextMember, false);
            #endregion

            return searchBar;
        }
        #endregion
        #region UIFormGroupModel
        /// <summary>
        /// Builds a form group from an optional label, an optional description and the content. The
        /// casts expect the label model to produce a label control and the description model a text
        /// control.
        /// </summary>
        protected virtual object VisitFormGroupModel(UIFormGroupModel model)
        {
            #region Base
            var group = ControlFactory.CreateFromGroupLayoutControl();
            RegisterControl(group);
            #endregion
            #region Label
            if (model.Label != null)
                group.Label = (ILabelControl)Accept(model.Label);
            #endregion
            #region Description
            if (model.Description != null)
                group.Description = (ITextControl)Accept(model.Description);
            #endregion
            #region Content
            // Content is always visited, then docked to the top or filled by the same AutoSize and
            // Height rules as in VisitScrollViewModel.
            var content = Accept(model.Content);

            var contentLayout = GetControlLayout(content);
            if (contentLayout != null)
            {
                if (model.Content.AutoSize)
                {
                    contentLayout.Alignment = ControlLayoutAlignment.DockTop;
                    if (model.Content.Height < 0)
                        contentLayout.Height = double.NaN;
                    else if (model.Content.Height > 0)
                        contentLayout.Height = model.Content.Height;
                }
                else contentLayout.Alignment = ControlLayoutAlignment.Fill;
            }
            group.Content = content;
            #endregion

            return group;
        }
        #endregion
        #region IUIDataControlVisitor
        /// <summary>
        /// Picks a creator by the settings' runtime type; arms are tested from top to bottom. A
        /// type not listed is looked up in Platform.ControlBuilders by its exact type, and a type
        /// with no builder throws ArgumentOutOfRangeException, which Accept turns into an error
        /// control.
        /// </summary>
        protected virtual object VisitDataControlModel(UIDataControlModel model)
        {
            var result = model.ControlSettings switch
            {
                BooleanControlSettings settings => CreateBooleanControl(model, settings),
                ColorEditControlSettings settings => CreateColorEditControl(model, settings),
                SearchControlSettings settings => CreateSearchBarControl(model, settings),
                ProgressControlSettings settings => CreateProgressControl(model, settings),
                ChartControlSettings settings => CreateChartControl(model, settings),
                NumericControlSettings settings => CreateNumericControl(model, settings),
                StringControlSettings settings => CreateStringControl(model, settings),
                DateTimeControlSettings settings => CreateDateTimeControl(model, settings),
                DateTimeRangeControlSettings settings => CreateDateTimeRangeControl(model, settings),
                TimeSpanControlSettings settings => CreateTimeSpanControl(model, settings),
                ImageControlSettings settings => CreateImageControl(model, settings),
                StaticControlSettings settings => CreateStaticControl(model, settings),
                SeparatorControlSettings settings => CreateSeparatorControl(model, settings),
                TextControlSettings settings => CreateTextControl(model, settings),
                MapControlSettings settings => CreateMapViewControl(model, settings),
                WebControlSettings settings => CreateWebViewControl(model, settings),
                ListControlSettings settings => CreateListControl(model, settings),
                TreeControlSettings settings => CreateTreeControl(model, settings),
                WorkspaceControlSettings settings => CreateWorkspaceControl(model, settings),
                MultiWorkspaceControlSettings settings => CreateMultiWorkspaceControl(model, settings),
                MasterDetailControlSettings settings => CreateMasterDetailControl(model, settings),
                TabbedViewControlSettings settings => CreateTabbedViewControl(model, settings),
                SectionsViewControlSettings settings => CreateSectionsViewControl(model, settings),
                CrumbBarControlSettings settings => CreateCrumbBarControl(model, settings),
                ButtonsControlSettings settings => CreateButtonsControl(model, settings),
                NavBarControlSettings settings => CreateNavBarControl(model, settings),
                ViewControlSettings settings => CreateViewControl(model, settings),
                CustomControlSettings settings => CreateCustomControl(model, settings),
                InstanceControlSettings settings => CreateInstanceControl(model, settings),
                ButtonControlSettings settings => CreateButtonControl(model, settings),
                DictionaryControlSettings settings => CreateDictionaryControl(model, settings),
                LookupControlSettings settings => CreateLookupControl(model, settings),
                FileControlSettings settings => CreateFileEditControl(model, settings),
                DirectoryControlSettings settings => CreateDirectoryEditControl(model, settings),
                _ => (Builder.Platform.ControlBuilders.TryGetValueDefault(model.ControlSettings.GetType()) ??
                      throw new ArgumentOutOfRangeException()).Build(this, model, model.ControlSettings)
            };

            var controlInfo = result;
            var control = controlInfo.Control;
            // Placeholders (partial views) skip read-only mode, custom settings, tooltips, custom
            // bindings, enter behavior and extensions, but still get styles, class, id and name
            // below.
            if (!(control is IPlaceholderControl))
            {
                #region ReadOnlyMode
                // An edit control becomes read-only when the property has no setter, the whole
                // view is read-only or write access is marked as never; both the registration info
                // and the control itself are flagged.
                if (control is IEditControl editControl && (model.Property.Setter == null || View.ReadOnlyMode || model.WriteAccess?.IsNever == true))
                {
                    controlInfo.IsReadOnly = true;
                    controlInfo.IsReadOnlyCache = true;
                    editControl.ReadOnly = true;
                }
                #endregion

                #region Other settings
                // Null-valued settings are skipped. Each name is looked up on the control first,
                // then on its visual controller when that is a different object. Example: a
                // setting naming a property that only the visual controller has is set there; a
                // name found on neither is ignored.
                foreach (var item in model.ControlSettings.CustomSettings)
                {
                    if (item.Value != null)
                    {
                        var prop = TypeUtils.GetProperty(control, item.ControlMemberName, false) ??
                                   TypeUtils.GetPropertiesFromInterfaces(control, item.ControlMemberName)
                                       .OrderByDescending(x => x.PropertyType.IsInstanceOfType(item.Value))
                                       .FirstOrDefault();
                        if (prop != null)
                            prop.SetValue(control, item.Value, null);
                        else
                        {
                            var visual = GetControlVisual(control)?.Control;
                            if (visual != null && visual != control)
                            {
                                prop = TypeUtils.GetProperty(visual, item.ControlMemberName, false) ??
                                       TypeUtils.GetPropertiesFromInterfaces(visual, item.ControlMemberName)
                                           .OrderByDescending(x => x.PropertyType.IsInstanceOfType(item.Value))
                                           .FirstOrDefault();
                                prop?.SetValue(visual, item.Value, null);
                            }
                        }
                    }
                }

                // The tooltip text comes from a bound member or non-empty fixed text, and
                // TextProvider is passed along in both cases.
                if (model.Description != null)
                {
                    if (model.Description.TextMember != null)
                        Builder.AddToolTip(control, model.Property, tooltipMemberProvider: model.Description.TextMember,
                            tooltipProvider: model.Description.TextProvider);
                    else if (!model.Description.Text.IsEmpty)
                        Builder.AddToolTip(control, model.Property, tooltip: model.Description.Text.ToString(),
                            tooltipProvider: model.Description.TextProvider);
                }
                #endregion

                #region Bindings
                // Lets the model member receive the control instance through the registration
                // info.
                if (model.ControlSettings.ControlInstanceMember != null)
                    controlInfo.CaptureControlInstanceProperty = model.ControlSettings.ControlInstanceMember;

                foreach (var item in model.ControlSettings.CustomBindings)
                    controlInfo.AddBinding(item.ControlMemberName, item.ModelMember, item.OneWayBinding);

                #region CustomActionsBindings
                // Bindings with an empty event name, or naming an event the control does not
                // expose, are skipped without error.
                foreach (var item in model.ControlSettings.CustomCommandsBindings)
                {
                    if (string.IsNullOrEmpty(item.ControlEventName))
                        continue;

                    var evt = EventUtils.GetEvent(control, item.ControlEventName, false);
                    if (evt == null)
                        continue;

                    Builder.AddActionBinding(control, item.ControlEventName, item.Command);
                }
                #endregion

                #region KeyboardEnterBehavior
                // Enter behavior is set only when it differs from the default and only on controls
                // that support it.
                if (model.KeyboardEnterBehavior != default)
                {
                    if (control is IEditControlWithEnterBehavior enterBehaviorControl)
                        enterBehaviorControl.KeyboardEnterBehavior = model.KeyboardEnterBehavior;
                }
                #endregion
                #region Extensions
                // Extensions run in list order against the control; null entries are skipped.
                foreach (var item in model.ControlSettings.Extensions)
                    if (item.Extension != null)
                        item.Extension.ApplyExtension(control);
                #endregion
                #endregion
            }

            #region Styles
            if (model.Style != null)
                ApplyControlStyles(model.Style, controlInfo);
            #endregion
            #region Class
            if (!model.Class.IsEmpty)
                ApplyControlClass(model.Class, controlInfo);
            #endregion

            // The id joins the view's section path, the context model name and the property name
            // with "_", leaving out null or empty parts. Example: no section path, model
            // "Customer" and property "Name" give "Customer_Name". SetControlId and SetControlName
            // do nothing in this class.
            var controlId = DataHelper.JoinWithoutNullOrEmpty(
                "_",
                Builder.View.SectionPath,
                Builder.ContextDescriptor.Model.Model.Name,
                model.Property.Name);
            SetControlId(control, controlId);
            SetControlName(control, model.Property.Name);

            return control;
        }
        /// <summary>
        /// A two-state boolean prefers a switch when the platform has one and binds its "Value".
        /// Otherwise a check box is used: three-state binds "Value" so a null can be shown,
        /// two-state binds "Checked". The label text is placed on the control itself.
        /// </summary>
        protected virtual UIViewControl CreateBooleanControl(UIDataControlModel model, BooleanControlSettings settings)
        {
            var display = model.Label?.Display;

            if (!settings.ThreeState)
            {
                var switchControl = ControlFactory.CreateSwitchEditControl();
                if (switchControl != null)
                {
                    var controlInfo = RegisterRootControl(switchControl, model.Property);

                    if (display != null)
                    {
                        if (display.TextMember != null)
                            controlInfo.AddBinding("Text", display.TextMember, true);
                        else switchControl.Text = display.Text.ToString();
                    }

                    controlInfo.AddBinding("Value", model.Property, false);
                    return controlInfo;
                }
            }

            var control = ControlFactory.CreateCheckEditControl();
            var checkControlInfo = RegisterRootControl(control, model.Property);

            if (display != null)
            {
                if (display.TextMember != null)
                    checkControlInfo.AddBinding("Text", display.TextMember, true);
                else control.Text = display.Text.ToString();
            }
            if (settings.ThreeState)
            {
                control.ThreeState = true;
                checkControlInfo.AddBinding("Value", model.Property, false);
            }
            else
            {
                control.ThreeState = false;
                checkControlInfo.AddBinding("Checked", model.Property, false);
            }

            return checkControlInfo;
        }
        protected virtual UIViewControl CreateColorEditControl(UIDataControlModel model, ColorEditControlSettings settings)
        {
            var editControl = ControlFactory.CreateColorEditControl();
            var controlInfo = RegisterRootControl(editControl, model.Property);

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        /// <summary>
        /// The search bar edits the property two-way; progress is bound only when the control can
        /// show it.
        /// </summary>
        protected virtual UIViewControl CreateSearchBarControl(UIDataControlModel model, SearchControlSettings settings)
        {
            var view = ControlFactory.CreateSearchBarControl();
            var controlInfo = RegisterRootControl(view, model.Property);

            #region Value
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion
            #region Progress
            if (settings.ProgressMember != null && view is ISearchBarControlWithProgress)
                controlInfo.AddBinding("Progress", settings.ProgressMember, true);
            #endregion
            #region Target
            // The target is resolved after the whole view is built, because it may be registered
            // later than the search bar; the lookup takes the first control whose root property is
            // the same descriptor instance, since == on an interface compares references.
            if (settings.TargetMember != null)
                Builder.ExecuteOnFinish(() => view.TargetControl = Builder.View.Controls.FirstOrDefault(x => x.RootProperty == settings.TargetMember)?.Control as IControl);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateProgressControl(UIDataControlModel model, ProgressControlSettings settings)
        {
            var progressControl = ControlFactory.CreateProgressBarControl();
            var controlInfo = RegisterRootControl(progressControl, model.Property);

            #region Progress
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        /// <summary>
        /// Chart settings are copied once; only the data source is bound to the property.
        /// </summary>
        protected virtual UIViewControl CreateChartControl(UIDataControlModel model, ChartControlSettings settings)
        {
            var control = ControlFactory.CreateChartControl();
            var controlViewInfo = RegisterRootControl(control, model.Property);

            control.ViewType = settings.ViewType;
            control.Rotated = settings.Rotated;
            control.SeriesMember = settings.SeriesMember;
            control.ArgumentMember = settings.ArgumentMember;
            control.ValueMember = settings.ValueMember;
            controlViewInfo.AddBinding("DataSource", model.Property, false);

            return controlViewInfo;
        }
        protected virtual UIViewControl CreateNumericControl(UIDataControlModel model, NumericControlSettings settings)
        {
            INumericEditControl control;

            // A track bar is used only when requested and available; otherwise, and as the
            // fallback, a numeric editor.
            if (settings.ViewType != UINumericViewType.TrackBar)
                control = ControlFactory.CreateNumericControl();
            else control = ControlFactory.CreateTrackBarControl() ?? ControlFactory.CreateNumericControl();

            var controlInfo = RegisterRootControl(control, model.Property);

            #region AllowNull
            control.AllowNull = settings.AllowNull;
            #endregion
            #region Minimum
            // Precedence for the minimum is a bound member, then the constant converted to decimal
            // by TryChangeTypeDefault with 0 passed as fallback, then 0. The maximum below follows
            // the same rule with 100 when nothing is given.
            if (settings.MinimumMember != null)
                controlInfo.AddBinding("Minimum", settings.MinimumMember, true);
            else if (settings.Minimum != null)
                control.Minimum = DataHelper.TryChangeTypeDefault(settings.Minimum, 0m);
            else control.Minimum = 0;
            #endregion
            #region Maximum
            if (settings.MaximumMember != null)
                controlInfo.AddBinding("Maximum", settings.MaximumMember, true);
            else if (settings.Maximum != null)
                control.Maximum = DataHelper.TryChangeTypeDefault(settings.Maximum, 0m);
            else control.Maximum = 100;
            #endregion
            #region DecimalPlaces
            if (settings.DecimalPlacesMember != null)
                controlInfo.AddBinding("DecimalPlaces", settings.DecimalPlacesMember, true);
            else control.DecimalPlaces = settings.DecimalPlaces;
            #endregion
            #region Unit
            // Unit settings apply only when HasUnit is set; the display provider is assigned even
            // when the unit itself is bound.
            if (settings.HasUnit)
            {
                if (settings.UnitMember != null)
                    controlInfo.AddBinding("Unit", settings.UnitMember, true);
                else if (settings.Unit != null)
                    control.Unit = settings.Unit;

                control.UnitDisplayProvider = settings.UnitDisplayProvider;
            }
            #endregion
            #region Placeholder
            if (model.Placeholder != null && !model.Placeholder.IsEmpty)
            {
                if (model.Placeholder.TextMember != null)
                    controlInfo.AddBinding("Placeholder", model.Placeholder.TextMember, true);
                else control.Placeholder = model.Placeholder.Text.ToString();
            }
            #endregion

            #region Bindings
            // The value binding is added after limits and decimals are configured.
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateStringControl(UIDataControlModel model, StringControlSettings settings)
        {
            IEditControl control;
            UIViewControl controlInfo;

            // Single-line types share a text editor and differ only by password flag or keyboard;
            // PlainText keeps the default keyboard. Memo and Code use a multi-line area, and any
            // other type throws ArgumentOutOfRangeException, which Accept turns into an error
            // control.
            switch (settings.StringType)
            {
                case UIStringType.PlainText:
                case UIStringType.PasswordText:
                case UIStringType.Mail:
                case UIStringType.Number:
                case UIStringType.Tel:
                    var textEditControl = ControlFactory.CreateTextEditControl();
                    var textEditControlInfo = RegisterRootControl(textEditControl, model.Property);

                    textEditControl.Alignment = settings.Alignment;
                    textEditControl.MaximumLength = settings.MaximumLength;

                    switch (settings.StringType)
                    {
                        case UIStringType.PasswordText: textEditControl.IsPassword = true; break;
                        case UIStringType.Mail: textEditControl.Keyboard = UIKeyboard.Email; break;
                        case UIStringType.Number: textEditControl.Keyboard = UIKeyboard.Numeric; break;
                        case UIStringType.Tel: textEditControl.Keyboard = UIKeyboard.Number; break;
                    }

                    #region Placeholder
                    if (model.Placeholder != null && !model.Placeholder.IsEmpty)
                    {
                        if (model.Placeholder.TextMember != null)
                            textEditControlInfo.AddBinding("Placeholder", model.Placeholder.TextMember, true);
                        else textEditControl.Placeholder = model.Placeholder.Text.ToString();
                    }
                    #endregion

                    control = textEditControl;
                    controlInfo = textEditControlInfo;
                    break;

                case UIStringType.Memo:
                case UIStringType.Code:
                    // For Code the platform's code editor is tried first, then a code editor
                    // hosted in a web view, then a plain text area; the cast applies only to the
                    // first call, before the ?? chain.
                    var textAreaEditControl = settings.StringType == UIStringType.Code
                        ? (ITextAreaEditControl)ControlFactory.CreateCodeAreaEditControl() ?? CreateCodeAreaEditWebControl() ??
                          ControlFactory.CreateTextAreaEditControl()
                        : ControlFactory.CreateTextAreaEditControl();
                    var textAreaControlInfo = RegisterRootControl(textAreaEditControl, model.Property);

                    textAreaEditControl.MaximumLength = settings.MaximumLength;

                    // The code syntax is set only when the control actually obtained is a code
                    // editor.
                    if (textAreaEditControl is ICodeAreaEditControl codeEditor && settings.StringType == UIStringType.Code)
                        codeEditor.CodeSyntax = settings.CodeSyntax;

                    #region Placeholder
                    if (model.Placeholder != null && !model.Placeholder.IsEmpty)
                    {
                        if (model.Placeholder.TextMember != null)
                            textAreaControlInfo.AddBinding("Placeholder", model.Placeholder.TextMember, true);
                        else textAreaEditControl.Placeholder = model.Placeholder.Text.ToString();
                    }
                    #endregion

                    // Line counts bound the area's height in lines.
                    textAreaEditControl.MinimumHeightLines = settings.MinimumLineCount;
                    textAreaEditControl.MaximumHeightLines = settings.MaximumLineCount;

                    control = textAreaEditControl;
                    controlInfo = textAreaControlInfo;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateDateTimeControl(UIDataControlModel model, DateTimeControlSettings settings)
        {
            // Date uses a date-only editor; DateTime and Time use the date-time editor, with Time
            // narrowing its precision. The casts below rely on the factory methods returning those
            // interfaces.
            var control = settings.DateTimeType != UIDateTimeType.Date
                ? ControlFactory.CreateDateTimeEditControl()
                : (IEditControl)ControlFactory.CreateDateEditControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            if (settings.DateTimeType == UIDateTimeType.Time)
                ((IDateTimeEditControl)control).Precision = UIDateTimeType.Time;

            #region AllowNull
            if (settings.DateTimeType == UIDateTimeType.Date)
                ((IDateEditControl)control).AllowNull = settings.AllowNull;
            else ((IDateTimeEditControl)control).AllowNull = settings.AllowNull;
            #endregion

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateDateTimeRangeControl(UIDataControlModel model, DateTimeRangeControlSettings settings)
        {
            var control = ControlFactory.CreateDateTimeRangeEditControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateTimeSpanControl(UIDataControlModel model, TimeSpanControlSettings settings)
        {
            var control = ControlFactory.CreateTimeSpanEditControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            control.Precision = settings.Precision;
            control.AllowNull = settings.AllowNull;

            // MaximumTime allows 0 up to one day minus one tick (23:59:59.9999999);
            // MaximumPositive allows 0 to 18250 days (50 years of 365 days); MaximumRange allows
            // minus to plus 18250 days. Any other type keeps the control's own limits.
            if (settings.TimeSpanType == UITimeSpanType.MaximumTime)
            {
                control.Minimum = TimeSpan.Zero;
                control.Maximum = TimeSpan.FromDays(1) - TimeSpan.FromTicks(1);
            }
            else if (settings.TimeSpanType == UITimeSpanType.MaximumPositive)
            {
                control.Minimum = TimeSpan.Zero;
                control.Maximum = new TimeSpan(18250, 0, 0, 0);
            }
            else if (settings.TimeSpanType == UITimeSpanType.MaximumRange)
            {
                control.Minimum = new TimeSpan(-18250, 0, 0, 0);
                control.Maximum = new TimeSpan(18250, 0, 0, 0);
            }

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateImageControl(UIDataControlModel model, ImageControlSettings settings)
        {
            var control = ControlFactory.CreateImageViewControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            // Width and Height are nullable; a null compares as not greater than zero. A positive
            // size sets preferred, minimum and maximum to the same value, so the image keeps
            // exactly that size. Example: Width 64 with Height null fixes only the width.
            if (settings.Width > 0 || settings.Height > 0)
            {
                var controlLayout = GetControlLayout(control);
                if (settings.Width > 0)
                {
                    control.PreferredWidth = settings.Width.Value;
                    controlLayout.MinWidth = settings.Width.Value;
                    controlLayout.MaxWidth = settings.Width.Value;
                }
                if (settings.Height > 0)
                {
                    control.PreferredHeight = settings.Height.Value;
                    controlLayout.MinHeight = settings.Height.Value;
                    controlLayout.MaxHeight = settings.Height.Value;
                }
            }

            #region Bindings
            controlInfo.AddBinding("Image", model.Property, false);
            #endregion

            #region Link
            var link = settings.Link;
            // A link is applied only when the image control supports links, with the image
            // property as the root value for a link provider.
            if (link != null && !link.IsEmpty && control is IControlWithLink linkControl)
                ApplyLink(() => controlInfo, linkControl, link, model.Property);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateDictionaryControl(UIDataControlModel model, DictionaryControlSettings settings)
        {
            // Token and radio-list views are tried first; radio lists wrap a button group that
            // creates check buttons. When the token factory returns null, the control falls back
            // to a combo box.
            IComboBoxEditControl control = settings.ViewType switch
            {
                UIDictionaryViewType.TokenList => ControlFactory.CreateTokenEditControl(),
                UIDictionaryViewType.RadioList => new BindingButtonGroupControl(ControlFactory.CreateButtonGroupControl(), () => ControlFactory.CreateCheckButtonControl())
                {
                    SelectMode = settings.SelectMode
                },
                _ => ControlFactory.CreateComboBoxEditControl()
            };
            if (control == null)
                control = ControlFactory.CreateComboBoxEditControl();

            var controlInfo = RegisterRootControl(control, model.Property);

            #region Base
            // Null is allowed for every select mode other than Single.
            control.AllowNull = settings.SelectMode != UISelectMode.Single;
            control.DisplayMember = settings.DisplayMember;
            control.ValueMember = settings.ValueMember;
            control.DisplayProvider = settings.DisplayProvider;
            #endregion

            #region DataSource
            // A fixed data source wins over a bound one; with neither, no data source is set.
            if (settings.DataSource != null)
                control.DataSource = settings.DataSource;
            else if (settings.DataSourceMember != null)
                controlInfo.AddBinding("DataSource", settings.DataSourceMember, true);
            #endregion
            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateLookupControl(UIDataControlModel model, LookupControlSettings settings)
        {
            var control = ControlFactory.CreateLookupEditControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            #region Base
            control.ValueMember = settings.ValueMember;
            control.DisplayMember = settings.DisplayMember;
            control.DisplayProvider = settings.DisplayProvider;
            // The data-source factory and selected-item member are set only when the control is
            // the BindingLookupControl wrapper.
            if (control is FenraNix.UI.Controls.BindingWrappers.BindingLookupControl lookup)
                (lookup.DataSourceFactory, lookup.DataSourceSelectedItemMember) = (settings.DataSourceFactory, settings.DataSourceSelectedItemMember);
            #endregion
            #region LookupSource
            if (settings.DataSourceMember != null)
                controlInfo.AddBinding("DataSource", settings.DataSourceMember, true);
            // A bound item lookup wins over a fixed one.
            if (settings.ItemLookupMember != null)
                controlInfo.AddBinding("ItemLookup", settings.ItemLookupMember, true);
            else if (settings.ItemLookup != null)
                control.ItemLookup = settings.ItemLookup;
            #endregion

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateStaticControl(UIDataControlModel model, StaticControlSettings settings)
        {
            var control = ControlFactory.CreateStaticControl();
            var viewInfo = RegisterRootControl(control, model.Property);

            #region TypeSettings
            // Box gives a fixed-size bordered field, TextArea also aligns text to the top, and
            // Text gives a borderless auto-sized field aligned to the top; other static types keep
            // the control's defaults.
            if (settings.StaticType == UIStaticType.Box)
            {
                control.AutoSize = false;
                control.ShowBorder = true;
            }
            else if (settings.StaticType == UIStaticType.TextArea)
            {
                control.AutoSize = false;
                control.ShowBorder = true;
                control.VerticalTextAlignment = UIAlignment.Near;
            }
            else if (settings.StaticType == UIStaticType.Text)
            {
                control.ShowBorder = false;
                control.AutoSize = true;
                control.VerticalTextAlignment = UIAlignment.Near;
            }
            #endregion
            #region Settings
            control.HorizontalTextAlignment = settings.Alignment;
            #endregion
            #region Bindings
            // The value is shown one-way. Custom display precedence is a provider, then a bound
            // member, then non-empty fixed text.
            viewInfo.AddBinding("Value", model.Property, true);
            if (settings.CustomDisplay?.TextProvider != null)
                control.DisplayProvider = settings.CustomDisplay.TextProvider;
            else if (settings.CustomDisplay?.TextMember != null)
                viewInfo.AddBinding("CustomDisplayText", settings.CustomDisplay.TextMember, true);
            else if (settings.CustomDisplay?.Text.IsEmpty == false)
                control.CustomDisplayText = settings.CustomDisplay.Text.ToString();
            #endregion
            #region Link
            var link = settings.Link;
            if (link != null && !link.IsEmpty)
                ApplyLink(() => viewInfo, control, link, model.Property);
            #endregion

            return viewInfo;
        }
        protected virtual UIViewControl CreateSeparatorControl(UIDataControlModel model, SeparatorControlSettings settings)
        {
            var control = ControlFactory.CreateSeparatorControl();
            var viewInfo = RegisterRootControl(control, model.Property);

            #region Bindings
            viewInfo.AddBinding("Caption", model.Property, true);
            #endregion

            return viewInfo;
        }
        protected virtual UIViewControl CreateTextControl(UIDataControlModel model, TextControlSettings settings)
        {
            // Badge falls back to a plain text control; Html wraps a web view in a markup text
            // control when the platform has one. Every other case, including a failed Html
            // attempt, ends in a plain text control.
            var control = settings.ViewType switch
            {
                UITextViewType.Badge => ControlFactory.CreateBadgeControl() ?? ControlFactory.CreateTextControl(),
                UITextViewType.Html => ControlFactory.CreateWebView() is { } h ? new BindingMarkupTextControl(h) : null,
                _ => null
            };
            if (control == null)
                control = ControlFactory.CreateTextControl();

            var viewInfo = RegisterRootControl(control, model.Property);

            #region Settings
            // The link comes from the label model rather than the settings, and is applied only
            // when the control supports links.
            var link = model.Label?.Link;
            control.HorizontalTextAlignment = settings.Alignment;
            control.VerticalTextAlignment = settings.VerticalAlignment;
            #endregion
            #region Link
            if (link != null && !link.IsEmpty && control is IControlWithLink linkControl)
                ApplyLink(() => viewInfo, linkControl, link, model.Property);
            #endregion
            #region Bindings
            // The custom formatter is set on the text binding, not on the control.
            var bindingInfo = viewInfo.AddBinding("Text", model.Property, true);
            bindingInfo.CustomFormatter = settings.CustomFormatter;
            #endregion

            return viewInfo;
        }
        /// <summary>
        /// A button whose click follows the link held in the bound property; without a label it
        /// becomes icon-only.
        /// </summary>
        protected virtual UIViewControl CreateButtonControl(UIDataControlModel model, ButtonControlSettings settings)
        {
            var control = ControlFactory.CreateButtonControl();
            var viewInfo = RegisterRootControl(control, model.Property);

            #region Icon
            if (model.Icon != null)
            {
                if (model.Icon.IconMember != null)
                    viewInfo.AddBinding("Icon", model.Icon.IconMember, true);
                else if (model.Icon.Icon != null)
                    control.Icon = model.Icon.Icon;
            }
            #endregion
            #region Bindings
            var display = model.Label?.Display;
            if (display != null && !display.IsEmpty)
            {
                if (display.TextMember != null)
                    viewInfo.AddBinding("Caption", display.TextMember, true);
                else control.Caption = display.Text.ToString();
            }
            else control.IconOnly = true;
            #endregion

            #region Link
            // The click binding gets the data property as its link member, so the action uses the
            // property's current value.
            Builder.AddActionBinding(control, nameof(control.Click))
                .WithLinkMember(model.Property);
            #endregion

            return viewInfo;
        }
        protected virtual UIViewControl CreateFileEditControl(UIDataControlModel model, FileControlSettings settings)
        {
            var control = ControlFactory.CreateFileEditControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            #region Settings
            control.Filter = settings.Filter;
            // A non-positive maximum leaves the control's own limit in place.
            if (settings.MaximumFileLength > 0)
                control.MaximumFileLength = settings.MaximumFileLength;
            #endregion
            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }
        protected virtual UIViewControl CreateDirectoryEditControl(UIDataControlModel model, DirectoryControlSettings settings)
        {
            var control = ControlFactory.CreateDirectoryEditControl();
            var controlInfo = RegisterRootControl(control, model.Property);

            #region Bindings
            controlInfo.AddBinding("Value", model.Property, false);
            #endregion

            return controlInfo;
        }

        /// <summary>
        /// A property whose type is WebComponent is hosted through a component wrapper bound to
        /// "Component". Otherwise the web view itself shows "Source", and a base URL is applied
        /// only for the UrlWithHead source type, a bound member winning over fixed text.
        /// </summary>
        protected virtual UIViewControl CreateWebViewControl(UIDataControlModel model, WebControlSettings settings)
        {
            var control = ControlFactory.CreateWebView();

            if (typeof(WebComponent).IsAssignableFrom(model.Property.Type))
            {
                control.AllowNavigation = settings.AllowNavigation;

                var viewableControl = new BindingWebComponentControl(control);
                var viewableControlInfo = RegisterRootControl(viewableControl, model.Property);
                viewableControlInfo.AddBinding("Component", model.Property, false);
                return viewableControlInfo;
            }

            var result = RegisterRootControl(control, model.Property);
            control.AllowNavigation = settings.AllowNavigation;
            control.SourceType = settings.SourceType;
            if (settings.SourceType == UIWebSourceType.UrlWithHead)
            {
                if (settings.BaseUrlMember != null) result.AddBinding("BaseUrl", settings.BaseUrlMember, true);
                else if (!string.IsNullOrEmpty(settings.BaseUrl)) control.BaseUrl = settings.BaseUrl;
            }

            if (settings.ScriptObjectMember != null)
                result.AddBinding("ScriptObject", settings.ScriptObjectMember, true);

            result.AddBinding("Source", model.Property, false);
            return result;
        }
        protected virtual UIViewControl CreateMapViewControl(UIDataControlModel model, MapControlSettings settings)
        {
            var control = ControlFactory.CreateMapView();
            var controlInfo = RegisterRootControl(control, model.Property);

            control.ShowUserLocation = settings.ShowUserLocation;
            // Location is shown one-way; only the user-location flag is configurable here.
            controlInfo.AddBinding("Location", model.Property, true);

            return controlInfo;
        }
        protected virtual UIViewControl CreateListControl(UIDataControlModel model, ListControlSettings settings)
        {
            // Multiline lists fall back to an ordinary grid when the platform has no multiline
            // grid.
            var control = settings.ViewType switch
            {
                UIListViewType.MultilineList => ControlFactory.CreateMultilineGridControl() ?? ControlFactory.CreateGridControl(),
                _ => ControlFactory.CreateGridControl()
            };
            var info = RegisterRootControl(control, model.Property);
            RegisterControlLayoutState(info, model, "List");

            #region FindPanel
            control.FindPanelVisible = settings.ShowFind;
            #endregion
            #region Details
            if (control is IGridViewLegacy legacyControl)
                legacyControl.EnableMasterViewMode = settings.ShowDetails;
            #endregion
            #region AllowSorting
            control.AllowSorting = settings.AllowSorting;
            #endregion
            #region AllowEdit
            // ReadOnly controls adding and removing items while Editable controls editing inside
            // items, so a list can be both read-only and editable.
            control.AllowEditCollection = !settings.ReadOnly;
            control.AllowEditItems = settings.Editable;
            #endregion
            #region ColumnHeadersVisible
            control.ColumnHeadersVisible = settings.ShowColumns;
            #endregion

            #region SelectMode
            // Multi and Multiple select many records, RowSelectCheckBox and CheckOnly use check
            // boxes, and every other mode selects one record.
            control.SelectMode = settings.SelectMode switch { UIListSelectMode.Multi or UIListSelectMode.Multiple => GridControlSelectMode.ManyRecords, UIListSelectMode.RowSelectCheckBox or UIListSelectMode.CheckOnly => GridControlSelectMode.CheckBoxes, _ => GridControlSelectMode.OneRecord };
            #endregion
            #region ReadOnlyMember
            if (settings.ReadOnlyMember != null)
            {
                // The bound read-only flag is inverted onto AllowEditCollection: true turns
                // collection editing off and false turns it on.
                var readOnlyMember = DelegatePropertyDescriptor.Create<IGridControl, bool>("ReadOnly",
                    x => !x.AllowEditCollection,
                    (x, v) => x.AllowEditCollection = !v);
                info.AddBinding(readOnlyMember, settings.ReadOnlyMember, true);
            }
            #endregion
            #region EditableMember
            if (settings.EditableMember != null)
                info.AddBinding("AllowEditItems", settings.EditableMember, true);
            #endregion
            #region FindFilterTextMember
            if (settings.FindFilterTextMember != null)
                info.AddBinding("FindFilterText", settings.FindFilterTextMember, false);
            #endregion
            #region Focused
            // When both focus and selection are bound, each binding is linked to the other through
            // SynchWith.
            UIViewDataBinding focusedItem = null, selectedItems = null;
            if (settings.FocusedItemMember != null)
                focusedItem = info.AddBinding("FocusedItem", settings.FocusedItemMember, false);

            if (settings.SelectedRowsMember != null)
                selectedItems = info.AddBinding("SelectedItems", settings.SelectedRowsMember, false);

            if (focusedItem != null && selectedItems != null)
            {
                focusedItem.SynchWith = selectedItems;
                selectedItems.SynchWith = focusedItem;
            }
            #endregion
            #region DataSource
            // The data source is bound one-way through a data source adapter.
            info.AddBinding("DataSource", model.Property, true).WithDataSourceAdapter();
            #endregion

            #region CustomActions
            // Insert, delete and enter commands are bound only when they have a non-empty name.
            if (!string.IsNullOrEmpty(settings.InsertCommand?.Name))
                Builder.AddActionBinding(control, nameof(control.CustomItemInsert), settings.InsertCommand);
            if (!string.IsNullOrEmpty(settings.DeleteCommand?.Name))
                Builder.AddActionBinding(control, nameof(control.CustomItemDelete), settings.DeleteCommand);
            if (!string.IsNullOrEmpty(settings.EnterCommand?.Name))
                Builder.AddActionBinding(control, nameof(control.ItemClick), settings.EnterCommand);
            #endregion

            #region FocusedItem for refresh
            // With no focused-item member, focus is bound to a private holder captured by the
            // lambdas, so the control's focused item still goes through a binding when refresh on
            // focus change is requested.
            if (settings.RefreshWhenFocusedItemChanges && focusedItem == null)
            {
                object item = null;
                var refreshFocusedItemProperty = DelegatePropertyDescriptor.Create<object, object>("__FocusedItem",
                    _ => item,
                    (_, v) => item = v);
                info.AddBinding("FocusedItem", refreshFocusedItemProperty, false);
            }
            #endregion

            #region Menu
            // The item menu may be null when the settings have no usable menu.
            control.ItemMenu = CreateContextMenu(settings.ItemMenu);
            #endregion

            return info;
        }
        protected virtual UIViewControl CreateTreeControl(UIDataControlModel model, TreeControlSettings settings)
        {
            // The grid-based tree is used when forced or when the platform has no tree list
            // control.
            if (settings.ForceRecursiveView)
                return CreateTreeControlUsingList(model, settings);

            var control = ControlFactory.CreateTreeListControl();
            if (control == null)
                return CreateTreeControlUsingList(model, settings);

            var controlInfo = RegisterRootControl(control, model.Property);
            // Layout state is registered only for controls that can store one.
            if (control is IControlWithLayoutState)
                RegisterControlLayoutState(controlInfo, model, "Tree");

            control.AllowSorting = settings.AllowSorting;
            control.FindPanelVisible = settings.ShowFind;
            control.AllowEditCollection = !settings.ReadOnly;
            control.AllowEditItems = settings.Editable;
            control.ColumnHeadersVisible = settings.ShowColumns;

            controlInfo.AddBinding("DataSource", model.Property, true);

            // Key and parent members describe a flat list; the child-nodes member describes a
            // nested source.
            control.KeyFieldName = settings.KeyMember;
            control.ParentFieldName = settings.ParentMember;
            control.ChildNodesFieldName = settings.ChildNodesMember;
            control.SkipRootDataSource = settings.SkipRootDataSource;

            if (settings.FocusedItemMember != null)
                controlInfo.AddBinding("FocusedItem", settings.FocusedItemMember, false);

            if (settings.FindFilterTextMember != null)
                controlInfo.AddBinding("FindFilterText", settings.FindFilterTextMember, false);

            #region CustomActions
            if (!string.IsNullOrEmpty(settings.InsertCommand?.Name))
                Builder.AddActionBinding(control, nameof(control.CustomItemInsert), settings.InsertCommand);
            if (!string.IsNullOrEmpty(settings.DeleteCommand?.Name))
                Builder.AddActionBinding(control, nameof(control.CustomItemDelete), settings.DeleteCommand);
            if (!string.IsNullOrEmpty(settings.EnterCommand?.Name))
                Builder.AddActionBinding(control, nameof(control.ItemClick), settings.EnterCommand);
            #endregion

            #region FocusedItem for refresh
            // As in CreateListControl, a private holder keeps focus bound when refresh is
            // requested but no focused-item member exists.
            if (settings.RefreshWhenFocusedItemChanges && settings.FocusedItemMember == null)
            {
                object item = null;
                var refreshFocusedItemProperty = DelegatePropertyDescriptor.Create<object, object>("__FocusedItem",
                    _ => item,
                    (_, v) => item = v);
                controlInfo.AddBinding("FocusedItem", refreshFocusedItemProperty, false);
            }
            #endregion

            #region Menu
            control.ItemMenu = CreateContextMenu(settings.ItemMenu);
            #endregion

            return controlInfo;
        }
        /// <summary>
        /// Emulates a tree with a grid driven by a TreeViewModel: nested mode when ChildNodesMember
        /// is set, otherwise flat mode with key and parent members. The view model is exposed
        /// through a getter-only property with the data property's component type, name and
        /// attributes, and a placeholder partial shows it, holding the grid in Tag.
        /// </summary>
        private UIViewControl CreateTreeControlUsingList(UIDataControlModel model, TreeControlSettings settings)
        {
            var control = ControlFactory.CreateGridControl();

            #region Settings
            control.FindPanelVisible = settings.ShowFind;
            // Collection editing is always off in this mode, whatever ReadOnly says.
            control.AllowEditCollection = false;
            control.AllowEditItems = settings.Editable;
            control.ColumnHeadersVisible = settings.ShowColumns;
            control.ItemMenu = CreateContextMenu(settings.ItemMenu);
            #endregion

            var viewModel = new TreeViewModel(control);
            if (!string.IsNullOrEmpty(settings.ChildNodesMember))
                viewModel.UseDataSourceAsRecursive(settings.ParentMember, settings.ChildNodesMember,
                    settings.SkipRootDataSource, settings.IsLeafMember);
            else viewModel.UseDataSourceAsList(settings.KeyMember, settings.ParentMember, settings.IsLeafMember);

            var property = new DelegatePropertyDescriptor(model.Property.ComponentType, viewModel.GetType(), model.Property.Name, c => viewModel, null, model.Property.Attributes);
            var placeholder = ControlFactory.CreatePlaceholderControl();
            RegisterControl(placeholder);
            placeholder.Tag = control;
            var info = Builder.AddPartial(property, placeholder);

            // Bindings target the view model and the grid directly through the partial's info,
            // because the grid itself is not registered here.
            if (settings.FocusedParentMember != null)
                info.AddBindingWithDifferentTarget(viewModel, nameof(viewModel.ParentItem), settings.FocusedParentMember, false);
            if (settings.FocusedItemMember != null)
                info.AddBindingWithDifferentTarget(control, nameof(control.FocusedItem), settings.FocusedItemMember, false);
            info.AddBindingWithDifferentTarget(viewModel, "DataSource", model.Property, true);
            if (settings.FindFilterTextMember != null)
                info.AddBindingWithDifferentTarget(control, nameof(control.FindFilterText), settings.FindFilterTextMember, false);

            #region Actions
            if (!string.IsNullOrEmpty(settings.EnterCommand?.Name))
                Builder.AddActionBinding(viewModel, nameof(viewModel.ItemEnter), settings.EnterCommand);
            #endregion

            return info;
        }

        /// <summary>
        /// Control precedence: an existing instance, then a template resolver whose result is
        /// returned as is, then an instance of a concrete type created with its parameterless
        /// constructor, then for an interface the first parameterless ControlFactory method that
        /// returns exactly that interface. When none applies, an error control is shown.
        /// </summary>
        protected virtual UIViewControl CreateCustomControl(UIDataControlModel model, CustomControlSettings settings)
        {
            var control = settings.ControlInstance;
            if (control == null)
            {
                if (typeof(IUITemplateResolver).IsAssignableFrom(settings.ControlTemplate))
                {
                    var templateResolver = (IUITemplateResolver)Activator.CreateInstance(settings.ControlTemplate);
                    return templateResolver.CreateControl(Builder, model.Property);
                }
                if (!settings.ControlTemplate.IsInterface)
                    control = Activator.CreateInstance(settings.ControlTemplate);
                else
                {
                    foreach (var method in typeof(ControlFactory).GetTypeInfo().DeclaredMethods)
                        if (method.ReturnType == settings.ControlTemplate && method.GetParameters().Length == 0)
                        {
                            control = method.Invoke(ControlFactory, null);
                            break;
                        }
                }
            }

            if (control == null)
            {
                var errorControl = ControlFactory.CreateErrorControl("Control type not found.");
                var errorControlInfo = RegisterRootControl(errorControl, model.Property);
                if (errorControl is IControlWithLayoutState)
                    RegisterControlLayoutState(errorControlInfo, model, "Custom");
                return errorControlInfo;
            }

            var controlInstance = control;
            var controlInfo = RegisterRootControl(controlInstance, model.Property);
            if (controlInstance is IControlWithLayoutState)
                RegisterControlLayoutState(controlInfo, model, "Custom");

            #region Bindings
            // The value property is the configured name or, failing that, the
            // DefaultPropertyAttribute name on the control's runtime type; with neither, no value
            // binding is made.
            var valueProperty = !string.IsNullOrEmpty(settings.ControlValuePropertyName)
                ? settings.ControlValuePropertyName
                : controlInstance.GetType()
                    .GetCustomAttribute<DefaultPropertyAttribute>()?.Name;

            if (!string.IsNullOrEmpty(valueProperty))
                controlInfo.AddBinding(valueProperty, model.Property);

            #endregion

            return controlInfo;
        }
        /// <summary>
        /// Shows the property's value as the content of a content control; the one-way setter lays
        /// out each new non-null content with this data model's settings.
        /// </summary>
        protected virtual UIViewControl CreateInstanceControl(UIDataControlModel model, InstanceControlSettings settings)
        {
            var control = ControlFactory.CreateContentControl();
            var controlViewInfo = RegisterRootControl(control, model.Property);

            var contentProperty = DelegatePropertyDescriptor.Create<IContentControl, object>(nameof(control.Content), c => c.Content, (c, v) =>
            {
                c.Content = v;
                if (v != null)
                    SetChildLayout(control, v, model);
            });
            controlViewInfo.AddBinding(contentProperty, model.Property, true);

            return controlViewInfo;
        }

        protected virtual UIViewControl CreateWorkspaceControl(UIDataControlModel model, WorkspaceControlSettings settings)
        {
            var workspaceControl = ControlFactory.CreateDockPagesControl();
            // Without a dock control the workspace is shown as a tabbed view, with the workspace
            // settings mapped onto tabbed settings.
            if (workspaceControl == null)
            {
                var tabbedSettings = new TabbedViewControlSettings
                {
                    ActiveViewMember = settings.ActiveWindowMember,
                    ControlInstanceMember = settings.ControlInstanceMember,
                    ViewMember = settings.ViewMember,
                    LayoutState = settings.LayoutState,
                    ViewIdMember = settings.IdMember
                };

                return CreateTabbedViewControl(model, tabbedSettings);
            }
            // Windows come from the bound collection; "CanRead" is the member the wrapper checks
            // on each item.
            var viewWrapper = new BindingWorkspaceControl(workspaceControl, settings.ViewType)
            {
                WindowIdMember = settings.IdMember,
                IsPanelMember = settings.IsPanelMember,
                ViewMember = settings.ViewMember,
                CanReadMember = "CanRead",
                AllowClose = settings.AllowClose
            };

            var viewInfo = RegisterRootControl(viewWrapper, model.Property);

            RegisterControlLayoutState(viewInfo, model, "Workspace");

            if (settings.ActiveWindowMember != null)
                viewInfo.AddBinding("ActiveWindow", settings.ActiveWindowMember, false);

            if (settings.ActivePanelMember != null)
                viewInfo.AddBinding("ActivePanel", settings.ActivePanelMember, false);

            viewInfo.AddBinding("WindowsSource", model.Property, true);

            return viewInfo;
        }
        protected virtual UIViewControl CreateMultiWorkspaceControl(UIDataControlModel model, MultiWorkspaceControlSettings settings)
        {
            var multiWorkspaceControl = ControlFactory.CreateAbsoluteLayoutControl();
            // The workspaces are hosted in an absolute layout wrapped by
            // BindingMultiWorkspaceControl.
            var viewWrapper = new BindingMultiWorkspaceControl(multiWorkspaceControl)
            {
                WorkspaceIdMember = settings.IdMember
            };
            var viewInfo = RegisterRootControl(viewWrapper, model.Property);

            if (settings.ActiveWorkspaceMember != null)
                viewInfo.AddBinding("ActiveWorkspace", settings.ActiveWorkspaceMember, false);

            viewInfo.AddBinding("WorkspacesSource", model.Property, true);

            return viewInfo;
        }
        protected virtual UIViewControl CreateMasterDetailControl(UIDataControlModel model, MasterDetailControlSettings settings)
        {
            var mdControl = ControlFactory.CreateMasterDetailControl();
            var mdWrapper = new BindingMasterDetailControl(mdControl);
            var viewInfo = RegisterRootControl(mdWrapper, model.Property);

            // The master source is bound only when given; the detail always comes from the data
            // property.
            if (settings.MasterSourceProperty != null)
                viewInfo.AddBinding("Master", settings.MasterSourceProperty);

            viewInfo.AddBinding("Detail", model.Property);

            return viewInfo;
        }
        protected virtual UIViewControl CreateTabbedViewControl(UIDataControlModel model, TabbedViewControlSettings settings)
        {
            // Plain tabs are used inside a partial view unless the model is the window's root
            // view, either directly or as the content of a content page; otherwise navigation tabs
            // are used.
            ITabbedControl tabbedControl = Builder.Settings.PartialView && WindowModel.View != model &&
                                            !(WindowModel.View is UIContentPageModel c && c.Content == model)
                ? ControlFactory.CreateTabbedControl()
                : ControlFactory.CreateNavTabbedControl();
            var tabsWrapper = new BindingTabsControl(tabbedControl)
            {
                ViewIdMember = settings.ViewIdMember,
                ViewMember = settings.ViewMember,
                DisplayMember = settings.DisplayMember,
                CanReadMember = "CanRead"
            };
            var tabsInfo = RegisterRootControl(tabsWrapper, model.Property);

            tabsInfo.AddBinding("PagesSource", model.Property, true);

            // Without an active-view member the active page is kept in a cache property named
            // after the data property plus "ActivePage".
            var activePage = settings.ActiveViewMember ?? View.Logic.ViewDataCache.CreateCacheProperty<object>(model.Property.Name + "ActivePage");
            if (activePage != null)
                tabsInfo.AddBinding("ActivePage", activePage, false);

            return tabsInfo;
        }
        protected virtual UIViewControl CreateSectionsViewControl(UIDataControlModel model, SectionsViewControlSettings settings)
        {
            // Sections are stacked in a stack layout, one view per item of the bound collection.
            var sectionsControl = ControlFactory.CreateStackLayoutControl();
            var sectionsWrapper = new BindingSectionsControl(sectionsControl)
            {
                ViewIdMember = settings.ViewIdMember,
                ViewMember = settings.ViewMember,
                DisplayMember = settings.DisplayMember,
                CanReadMember = "CanRead"
            };
            var sectionsInfo = RegisterRootControl(sectionsWrapper, model.Property);

            sectionsInfo.AddBinding("ItemsSource", model.Property, true);

            return sectionsInfo;
        }
        protected virtual UIViewControl CreateCrumbBarControl(UIDataControlModel model, CrumbBarControlSettings settings)
        {
            var control = ControlFactory.CreateCrumbBarControl();
            var wrapper = new BindingCrumbBarControl(control)
            {
                DisplayMember = settings.DisplayMember,
                LinkMember = settings.LinkMember
            };
            var viewInfo = RegisterRootControl(wrapper, model.Property);

            viewInfo.AddBinding("ItemsSource", model.Property, true);

            return viewInfo;
        }
        protected virtual UIViewControl CreateButtonsControl(UIDataControlModel model, ButtonsControlSettings settings)
        {
            // IconList and Large hide captions. Icons go on top when IconsOnTop says so, or by
            // default for LargeIcon. A wrap grid is used only for Large or LargeIcon with
            // GridColumns above 0 and no fixed button width.
            var iconOnly = settings.ViewType switch
            {
                UIButtonsViewType.IconList => true,
                UIButtonsViewType.Large => true,
                _ => false,
            };

            var iconOnTop = settings.IconsOnTop ?? settings.ViewType switch
            {
                UIButtonsViewType.LargeIcon => true,
                _ => false
            };

            var isWrapGrid = settings.GridColumns > 0 && settings.ButtonWidth == 0 && settings.ViewType switch
            {
                UIButtonsViewType.LargeIcon => true,
                UIButtonsViewType.Large => true,
                _ => false
            };

            IWrapLayoutControl panel = null;
            if (isWrapGrid)
            {
                // The grid panel falls back to a plain wrap panel when the platform lacks one.
                var wrapGridPanel = ControlFactory.CreateWrapGridLayoutControl();
                if (wrapGridPanel != null)
                {
                    panel = wrapGridPanel;
                    wrapGridPanel.Columns = settings.GridColumns;
                    wrapGridPanel.NoMargins = settings.NoMargins == true;
                }
            }

            if (panel == null)
            {
                var wrapPanel = ControlFactory.CreateWrapLayoutControl();
                panel = wrapPanel;

                // A configured alignment wins; otherwise Large and LargeIcon center their buttons
                // and other types align them to the near edge.
                wrapPanel.Alignment = settings.Alignment ?? settings.ViewType switch
                {
                    UIButtonsViewType.LargeIcon => UIAlignment.Center,
                    UIButtonsViewType.Large => UIAlignment.Center,
                    _ => UIAlignment.Near
                };
            }

            var controlsWrapper = new BindingButtonPanelControl(panel, () =>
            {
                var control = ControlFactory.CreateButtonControl();
                control.IconOnly = iconOnly;
                control.IconOnTop = iconOnTop;

                // Without explicit sizes, Large buttons are 70 by 70 and LargeIcon buttons are 210
                // wide and 200 high with icons on top, or 70 high otherwise. Example: LargeIcon
                // with no sizes and IconsOnTop null gives 210 by 200.
                var width = settings.ButtonWidth > 0 ? settings.ButtonWidth : (settings.ViewType switch
                {
                    UIButtonsViewType.Large => (int?)70,
                    UIButtonsViewType.LargeIcon => 210,
                    _ => null,
                });
                var height = settings.ButtonHeight > 0 ? settings.ButtonHeight : (settings.ViewType switch
                {
                    UIButtonsViewType.Large => (int?)70,
                    UIButtonsViewType.LargeIcon => iconOnTop ? 200 : 70,
                    _ => null,
                });

                // LargeIcon buttons on desktop get an 11-point font.
                if (settings.ViewType == UIButtonsViewType.LargeIcon && control.VisualController.Platform.Kind == UIPlatformKind.Desktop)
                    control.Font = new UIFont(11);

                if (control.VisualController is IControlLayoutController divLayout)
                {
                    if (width > 0 || height > 0)
                    {
                        if (width > 0)
                        {
                            // The maximum is set to 0 before the fixed width or height is applied.
                            divLayout.MaxWidth = 0;
                            divLayout.Width = width.Value;
                        }
                        if (height > 0)
                        {
                            divLayout.MaxHeight = 0;
                            divLayout.Height = height.Value;
                        }
                    }
                    // In wrap-grid mode minimum sizes are cleared so the grid columns decide the
                    // button size.
                    if (isWrapGrid)
                    {
                        divLayout.MinWidth = 0;
                        divLayout.MinHeight = 0;
                    }
                }
                return control;
            })
            {
                IconMember = settings.IconMember,
                CaptionMember = settings.CaptionMember,
                ColorMember = settings.ColorMember,
                LinkMember = settings.LinkMember,
                IconsOnly = iconOnly,
                MaximumColumns = settings.ViewType switch
                {
                    UIButtonsViewType.Large when settings.GridColumns > 0 => settings.GridColumns,
                    UIButtonsViewType.LargeIcon when settings.GridColumns > 0 => settings.GridColumns,
                    _ => 0
                }
            };
            var controlsInfo = RegisterRootControl(controlsWrapper, model.Property);

            controlsInfo.AddBinding("ItemsSource", model.Property, true);

            return controlsInfo;
        }
        protected virtual UIViewControl CreateNavBarControl(UIDataControlModel model, NavBarControlSettings settings)
        {
            var navControl = ControlFactory.CreateNavBarControl();
            // Items and groups are mapped through member names, with items linked to groups by
            // ItemGroupMember and GroupIdMember.
            var navWrapper = new BindingNavBarControl(navControl)
            {
                ItemGroupMember = settings.ItemGroupIdMember,
                ItemIconMember = settings.ItemIconMember,
                ItemCaptionMember = settings.ItemDisplayMember,
                ItemLinkMember = settings.ItemLinkMember,
                GroupIdMember = settings.GroupIdMember,
                GroupIconMember = settings.GroupIconMember,
                GroupCaptionMember = settings.GroupDisplayMember
            };
            var viewInfo = RegisterRootControl(navWrapper, model.Property);

            navControl.FindPanelVisible = settings.ShowFind;
            if (settings.GroupSourceProperty != null)
                viewInfo.AddBinding("GroupsSource", settings.GroupSourceProperty, true);

            viewInfo.AddBinding("ItemsSource", model.Property, true);

            // The active item is bound one-way, so selecting an item in the control does not write
            // back through this binding.
            if (settings.ActiveItemProperty != null)
                viewInfo.AddBinding("ActiveItem", settings.ActiveItemProperty, true);


            // The enter command is bound to the wrapper's "ItemClicked" event.
            if (settings.EnterCommand != null)
                Builder.AddActionBinding(navWrapper, "ItemClicked", settings.EnterCommand);

            return viewInfo;
        }
        /// <summary>
        /// The property's value is shown as a partial view inside a placeholder registered through
        /// Builder.AddPartial.
        /// </summary>
        protected virtual UIViewControl CreateViewControl(UIDataControlModel model, ViewControlSettings settings)
        {
            var placeholder = ControlFactory.CreatePlaceholderControl();
            RegisterControl(placeholder);

            return Builder.AddPartial(model.Property, placeholder);
        }
        #endregion

        /// <summary>
        /// Builds a code editor on top of a web view, returning null when the platform has none so
        /// the caller can fall back. Off mobile platforms the web adapter is placed in a frame, and
        /// without a frame the adapter is the outer control.
        /// </summary>
        private ICodeAreaEditControl CreateCodeAreaEditWebControl()
        {
            var webControl = ControlFactory.CreateWebView();
            if (webControl == null)
                return null;

            var webAdapter = new BindingWebComponentControl(webControl);
            if (webControl.VisualController is IControlLayoutController layout)
                layout.Alignment = ControlLayoutAlignment.Fill;

            IFrameControl frame = default;
            if (webControl.VisualController.Platform.Kind != UIPlatformKind.Mobile)
                frame = ControlFactory.CreateFrameControl();

            if (frame != null)
                frame.Content = webAdapter;

            IControl content = frame;

            return new CodeAreaEditWebControl(content ?? webAdapter, webAdapter);
        }
        /// <summary>
        /// Styles target the control or, failing that, its visual controller. For font, color and
        /// background color a bound member wins over a non-default fixed value, and the background
        /// image is handled separately for controls that support one.
        /// </summary>
        protected virtual void ApplyControlStyles(UIElementStyle style, UIViewControl controlInfo)
        {
            if (style is null)
                return;

            var viewStyle = controlInfo.Control as IControlWithStyle ?? GetControlVisual(controlInfo.Control) as IControlWithStyle;
            if (viewStyle != null)
            {
                if (style.FontMember != null)
                    controlInfo.AddBindingWithDifferentTarget(viewStyle, "Font", style.FontMember, true);
                else if (!style.Font.IsDefault)
                    viewStyle.Font = style.Font;

                if (style.ColorMember != null)
                    controlInfo.AddBindingWithDifferentTarget(viewStyle, "Color", style.ColorMember, true);
                else if (!style.Color.IsDefault)
                    viewStyle.Color = style.Color;

                if (style.BackgroundColorMember != null)
                    controlInfo.AddBindingWithDifferentTarget(viewStyle, "BackgroundColor", style.BackgroundColorMember, true);
                else if (!style.BackgroundColor.IsDefault)
                    viewStyle.BackgroundColor = style.BackgroundColor;
            }

            var viewImageStyle = controlInfo.Control as IControlWithBackgroundImage ?? GetControlVisual(controlInfo.Control) as IControlWithBackgroundImage;
            if (viewImageStyle != null)
            {
                if (style.BackgroundImageMember != null)
                    controlInfo.AddBindingWithDifferentTarget(viewImageStyle, "BackgroundImage", style.BackgroundImageMember, true);
                else if (style.BackgroundImage != null)
                    viewImageStyle.BackgroundImage = style.BackgroundImage;
            }
        }
        /// <summary>
        /// Hook for derived resolvers; classes have no effect here.
        /// </summary>
        protected virtual void ApplyControlClass(ClassAttributeValue classValue, UIViewControl controlInfo)
        {
        }

        #region Register
        /// <summary>
        /// Returns a function that registers the control on its first call and caches the result
        /// with ??=, so repeated calls return the same info and a function that is never called
        /// registers nothing. The property is always null.
        /// </summary>
        public virtual Func<UIViewControl> LazyRegisterRootControl(object control)
        {
            UIViewControl controlInfo = null;
            return () => controlInfo ??= Builder.RegisterControlInfo(control, null);
        }
        public UIViewControl RegisterRootControl(object control, IPropertyDescriptor property) => Builder.RegisterControlInfo(control, property);
        public void RegisterControl(object control) => Builder.RegisterControl(control);
        /// <summary>
        /// Layout state is skipped only when UseLayoutState is explicitly false. A null model gives
        /// the defaults: key prefix on, no key property or key, and the given suffix.
        /// </summary>
        public virtual void RegisterControlLayoutState(UIViewControl controlInfo, UIDataControlModel model, string defaultLayoutStateKeySuffix)
        {
            var layoutState = model?.ControlSettings.LayoutState;
            if (layoutState?.UseLayoutState == false)
                return;

            var layoutStateInfo = new UIViewControlLayoutStateInfo
            {
                UseLayoutStateKeyPrefix = layoutState?.UseLayoutStateKeyPrefix ?? true,
                LayoutStateKeyProperty = layoutState?.LayoutStateKeyProperty,
                LayoutStateKey = layoutState?.LayoutStateKey,
                DefaultLayoutStateKeySuffix = defaultLayoutStateKeySuffix
            };
            controlInfo.LayoutInfo = layoutStateInfo;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The link click is always bound as an action. With a provider the link becomes the
        /// provider's result for the root value, falling back to the default link member when the
        /// root value or the result is null. IsLink is then bound, while a fixed link sets the
        /// value and IsLink once.
        /// </summary>
        protected void ApplyLink(Func<UIViewControl> viewControl, IControlWithLink linkControl, UIElementLink link, IPropertyDescriptor rootProperty)
        {
            var binding = Builder.AddActionBinding(linkControl, "LinkClicked");
            var linkMember = link.LinkMember;

            var linkProvider = link.LinkProvider;
            if (linkProvider != null)
            {
                var defaultLinkMember = linkMember;
                // Example: root value 5 for which the provider returns null, with a default member
                // giving "x", yields "x"; a null root value skips the provider entirely.
                linkMember = new DelegatePropertyDescriptor(null, typeof(object), $"GetLinkFromProvider({linkMember})", x =>
                {
                    var sourceValue = rootProperty.Getter(x);
                    if (sourceValue == null)
                        return defaultLinkMember?.Getter(x);

                    var result = linkProvider.GetLink(sourceValue);
                    result ??= defaultLinkMember?.Getter(x);
                    return result;
                });
            }

            if (linkMember != null)
            {
                // A value counts as a link when it is not null and, if it is a string, not empty.
                var isLink = new DelegatePropertyDescriptor(null, typeof(bool), $"IsLink({linkMember})", x =>
                {
                    var value = linkMember.Getter(x);
                    return !DataHelper.IsNull(value) && (!(value is string str) || !string.IsNullOrEmpty(str));

                });

                binding.WithLinkMember(linkMember);
                viewControl().AddBinding("IsLink", isLink, true);
            }
            else if (link.Link != null)
            {
                binding.WithLinkValue(link.Link);
                linkControl.IsLink = true;
            }
        }
        #endregion
        #region SetControlSettings
        /// <summary>
        /// Called by Accept for every built result; a variant binding is added only when read or
        /// write access names a member.
        /// </summary>
        protected virtual void SetVisualSettings(UIVisualModel model, object control)
        {
            if (model.ReadAccess?.Member != null || model.WriteAccess?.Member != null)
                Builder.AddVariantBinding(control, model.ReadAccess?.Member, model.ReadAccess?.Value,
                    model.WriteAccess?.Member, model.WriteAccess?.Value);
        }
        /// <summary>
        /// SetControlId, SetControlName and SetWindowLayout do nothing here and are hooks for
        /// derived resolvers.
        /// </summary>
        protected virtual void SetControlId(object control, string id)
        {
        }
        protected virtual void SetControlName(object control, string name)
        {
        }
        protected virtual void SetWindowLayout(IWindow window, UIVisualModel windowModel, object content)
        {
        }

        /// <summary>
        /// Does nothing when the container has no layout controller, including a null container.
        /// Padding goes on the control when it implements IControlWithPadding, otherwise on its
        /// layout controller.
        /// </summary>
        protected virtual void SetContainerLayout(object container, object content)
        {
            var containerLayout = GetControlLayout(container);
            if (containerLayout == null)
                return;

            var containerPadding = GetContainerPadding(container, content);
            if (container is IControlWithPadding paddingControl)
                paddingControl.Padding = containerPadding;
            else containerLayout.Padding = containerPadding;
        }
        /// <summary>
        /// Sets dock-top or fill alignment, height, layout options and margin on the content from
        /// its model, after first swapping in the real child model pushed by a label-less group.
        /// </summary>
        protected virtual void SetChildLayout(object container, object content, UIVisualModel contentModel)
        {
            // The pair is consumed before the layout check, so it is cleared even when the content
            // has no layout controller.
            if (ReferenceEquals(_realContentFor, contentModel))
            {
                contentModel = _realContent;
                _realContentFor = null;
                _realContent = null;
            }

            var contentLayout = GetControlLayout(content);
            if (contentLayout == null)
                return;

            // Auto-size content docks to the top with the same height rules as in
            // VisitScrollViewModel; non-auto-size content fills.
            if (contentModel.AutoSize)
            {
                contentLayout.Alignment = ControlLayoutAlignment.DockTop;
                if (contentModel.Height < 0)
                    contentLayout.Height = double.NaN;
                else if (contentModel.Height > 0)
                    contentLayout.Height = contentModel.Height;
            }
            else contentLayout.Alignment = ControlLayoutAlignment.Fill;

            // Layout options override only auto-size content; a missing option keeps the current
            // alignment's value. Example: a vertical option with no horizontal one keeps the
            // dock-top horizontal setting and uses the given vertical one.
            if (contentModel.AutoSize && (contentModel.HorizontalOptions != null || contentModel.VerticalOptions != null))
            {
                var verticalOptions = contentModel.VerticalOptions != null ? contentModel.VerticalOptions.Value : contentLayout.Alignment.VerticalOptions;
                var horizontalOption = contentModel.HorizontalOptions != null ? contentModel.HorizontalOptions.Value : contentLayout.Alignment.HorizontalOptions;
                contentLayout.Alignment = new ControlLayoutAlignment(horizontalOption, verticalOptions);
            }

            // The margin is chosen last, by GetContentMargin from the control kind and the
            // possibly swapped model.
            contentLayout.Margin = GetContentMargin(content, contentModel);
        }

        /// <summary>
        /// Holds a single pair; the next SetChildLayout call that receives current uses real
        /// instead and clears the pair.
        /// </summary>
        protected void PushRealChild(UIVisualModel current, UIVisualModel real)
        {
            _realContentFor = current;
            _realContent = real;
        }
        #endregion
        #region Settings
        protected virtual object GetDefaultWindowIcon() => Builder.Platform.DefaultIcon;
        /// <summary>
        /// Padding is applied only when the container is a non-layout control or an absolute layout
        /// and the content is neither null, a placeholder nor a scroll view; NoMargins turns it off
        /// everywhere.
        /// </summary>
        protected virtual Thickness GetContainerPadding(object container, object content)
        {
            if (Builder.NoMargins)
                return Thickness.Empty;

            if (!((!(container is ILayoutControl) || container is IAbsoluteLayoutControl) &&
                  content is not (null or IPlaceholderControl)) ||
                  content is IScrollViewControl)
                return Thickness.Empty;

            // Further cases without padding: a content control inside a layout, anything involving
            // tabs or dock pages, and self-arranging content such as absolute, split, switch and
            // navigation controls.
            if (container is ILayoutControl && content is IContentControl)
                return Thickness.Empty;
            if (container is ITabbedControl || content is ITabbedControl || content is IDockPagesControl)
                return Thickness.Empty;
            if (content is IAbsoluteLayoutControl or ISplitLayoutControl or ISwitchContentControl or INavBarControl)
                return Thickness.Empty;

            // Layout content gets container padding, popup padding directly inside a popup window,
            // or zero left padding when the container's grandparent is a split layout. Example: a
            // layout inside a normal window gets 5, 7, 5, 7; in a popup 15, 17, 15, 17.
            if (content is ILayoutControl)
            {
                if (WindowModel.WindowType == UIWindowType.Popup && container is IWindow)
                    return DefaultPopupPadding;

                var containerParent = GetControlLayout(container)?.Parent;
                var containerParentParent = containerParent != null ? GetControlLayout(containerParent)?.Parent : null;
                if (containerParentParent is ISplitLayoutControl)
                    return new Thickness(0, DefaultContainerPadding.Top, DefaultContainerPadding.Right, DefaultContainerPadding.Bottom);

                return DefaultContainerPadding;
            }

            // Any other content, such as a single editor directly in a window, gets 10 on every
            // side.
            return DefaultContainerFullPadding;
        }
        /// <summary>
        /// Placeholders, dynamic views and layout controls get no margin; toolbox menus are the one
        /// layout kind still treated as a plain control.
        /// </summary>
        protected virtual Thickness GetContentMargin(object content, UIVisualModel contentModel)
        {
            if (Builder.NoMargins)
                return Thickness.Empty;

            if (content is IPlaceholderControl)
                return Thickness.Empty;

            if (content is IDynamicViewControl || content is ILayoutControl && content is not IToolboxMenuControl)
                return Thickness.Empty;

            // Labels are recognised by their model rather than their control, while text and
            // borderless static controls are recognised by control kind; everything else gets the
            // default control margin.
            if (contentModel is UILabelModel)
                return DefaultLabelMargin;
            if (content is ITextControl)
                return DefaultTextMargin;
            if (content is IStaticControl { ShowBorder: false })
                return DefaultDescriptionMargin;

            return DefaultControlMargin;
        }

        protected virtual IControlVisualController GetControlVisual(object control)
        {
            // The control itself when it is a visual controller, else its VisualController; null
            // for objects that are neither.
            return control as IControlVisualController ?? (control as IControl)?.VisualController;
        }
        protected virtual IControlLayoutController GetControlLayout(object control)
        {
            return GetControlVisual(control) as IControlLayoutController;
        }

        protected IPropertyDescriptor GetControlMember(object control, string memberName)
        {
            // The descriptor is built from the control's runtime type, not its declared type.
            return ReflectionMemberDescriptor.CreateChainProperty(control.GetType(), memberName);
        }
        #endregion
        #region Window
        protected virtual IWindow CreateWindowInstance(UIWindowModel model)
        {
            // A window removed from the WindowContainer is reused as is instead of creating a new
            // one.
            if ((Builder.Settings.Container as WindowContainer)?.RemovedWindow is { } shown)
                return shown;
            // Form and popup types try their own factories; any other type, or a factory that
            // returns null, falls back to a dialog window.
            var window =
                (model.WindowType == UIWindowType.Form ? ControlFactory.CreateFormWindow() : null) ??
                (model.WindowType == UIWindowType.Popup ? ControlFactory.CreatePopupScreen() : null) ??
                ControlFactory.CreateDialogWindow();

            return window;
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Every child model goes through here. The try block also covers SetVisualSettings and the
        /// platform conversion, so any exception becomes an error control, and a null result
        /// becomes a "Missing control" error control.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        protected object Accept(UIVisualModel model)
        {
            try
            {
                var result = model.Accept(this);
                if (result is not null)
                {
                    SetVisualSettings(model, result);

                    return ControlManager.GetAsPlatformControl(result);
                }
            }
            catch (Exception ex)
            {
                return CreateErrorControl("Error occurred while creating a view", ex);
            }

            return CreateErrorControl("Missing control", null);

            object CreateErrorControl(string messagePrefix, Exception ex)
            {
                // Error messages name the model type and, for data controls, the property with its
                // component type's full name. Example: "Missing control for UIDataControlModel
                // with Shop.Customer.Name member."
                IPropertyDescriptor m = (model as UIDataControlModel)?.Property;
                var memberName = m != null
                    ? (m.ComponentType != null ? $"{m.ComponentType.FullName}.{m.Name}" : m.Name)
                    : "no";
                var message = $"{messagePrefix} for {model.GetType().Name} with {memberName} member.";

                return ControlFactory.CreateErrorControl(message, ex);
            }
        }
        #endregion

        /// <summary>
        /// Explicit interface members forward each visit to the protected virtual method, so
        /// derived resolvers override those methods while the visitor calls stay off the class's
        /// public surface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitContentPageModel(UIContentPageModel model) => VisitContentPageModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitTabbedPageModel(UIMultiPageModel model) => VisitTabbedPageModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitNavigationTabbedPageModel(UIMultiPageModel model) => VisitNavigationTabbedPageModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitCarouselPageModel(UIMultiPageModel model) => VisitCarouselPageModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitWorkspacePageModel(UIMultiPageModel model) => VisitWorkspacePageModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitWidgetsPageModel(UIMultiPageModel model) => VisitWidgetsPageModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitGridLayoutModel(UIGridLayoutModel model) => VisitGridLayoutModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitStackLayoutModel(UIStackLayoutModel model) => VisitStackLayoutModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitWrapLayoutModel(UIWrapLayoutModel model) => VisitWrapLayoutModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitContentViewModel(UIContentViewModel model) => VisitContentViewModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitScrollViewModel(UIScrollViewModel model) => VisitScrollViewModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitFrameViewModel(UIFrameViewModel model) => VisitFrameViewModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitCollectionMasterDetailViewModel(UICollectionMasterDetailViewModel model) => VisitCollectionMasterDetailViewModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitCollectionWithFiltersViewModel(UICollectionWithFiltersViewModel model) => VisitCollectionWithFiltersViewModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitGroupViewModel(UIGroupViewModel model) => VisitGroupViewModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitPageViewModel(UIPageViewModel model) => VisitPageViewModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitLabelModel(UILabelModel model) => VisitLabelModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitTextModel(UITextModel model) => VisitTextModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitButtonModel(UIButtonModel model) => VisitButtonModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitToolboxModel(UIToolboxModel model) => VisitToolboxModel(model);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitSearchBarModel(UISearchBarModel model) => VisitSearchBarModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitFormGroupModel(UIFormGroupModel model) => VisitFormGroupModel(model);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerStepThrough]
        object IUIViewModelVisitor.VisitDataControlModel(UIDataControlModel model) => VisitDataControlModel(model);
    }
}
