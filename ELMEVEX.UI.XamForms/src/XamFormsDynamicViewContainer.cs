/*
 * Hosts a single dynamic view and mirrors its merged command menu onto whichever
 * ContentPageControl currently shows that view. The constructor wires MenuController changes to
 * RefreshMenu, and InsertChild also refreshes, both right away and whenever the content's Parent
 * changes. RefreshMenu walks up from the content to its page and remembers that page in _menuPage,
 * so the previous page's menu can be cleared when the content moves. ParentContainer is null, so
 * this container is treated as a top-level one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.XamForms.Controls.Panels;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    public class XamFormsDynamicViewContainer : IDynamicViewContainer, IControlWithClose, IControlWithMenu
    {
        public event EventHandler ContentChanged;
        public event EventHandler CloseButtonClicked;
        public event EventHandler Closed;

        public IDynamicViewContainer ParentContainer => null;
        public IDynamicViewManager Manager { get; }

        public VisualElement Content { get; private set; }
        public IControlVisualController VisualController { get; private set; }
        public MenuController MenuController { get; }
        /// <summary>
        /// The page that last received the menu, kept so its toolbar can be emptied when the
        /// content ends up on a different page.
        /// </summary>
        private ContentPageControl _menuPage;

        public XamFormsDynamicViewContainer()
        {
            MenuController = new MenuController();
            MenuController.MenuChanged += (s, e) => RefreshMenu();
            Manager = new DynamicViewManager(this);
        }

        // The view's commands on its page (the view itself, the page around it, or a tabbed view's current tab), as
        // PageWindow puts them: the navigation section, then the rest behind "more".
        private void RefreshMenu()
        {
            // Climb the parent chain until a Page is found; a view not yet placed in any page
            // leaves element null and nothing is rebuilt.
            Element element = Content;
            while (element != null && !(element is Page))
                element = element.Parent;
            if (element is NavigationPage wrap)
                element = wrap.CurrentPage;
            if (element is TabbedPage tabs)
            {
                // Detaching before attaching keeps exactly one handler on the tabbed page, however
                // many times the menu is refreshed.
                tabs.CurrentPageChanged -= Tabs_CurrentPageChanged;
                tabs.CurrentPageChanged += Tabs_CurrentPageChanged;
                element = tabs.CurrentPage;
            }
            if (!(element is ContentPageControl page))
                return;
            // Moving to another page clears the old page's menu first, so commands don't stay
            // visible on two pages.
            if (_menuPage != null && _menuPage != page)
                _menuPage.RebuildMenu(null, null);
            _menuPage = page;
            var sections = MenuController.MergedMenu.Sections.ToList();
            var navigation = sections.FirstOrDefault(x => x.Section == UICommandSection.Navigation);
            // For example, sections Navigation{Back} and Edit{Copy, Paste} give navigation items
            // [Back] and others [Copy, Paste]; with no navigation section the first argument is
            // null.
            page.RebuildMenu(navigation?.Items, sections.Where(x => x != navigation).SelectMany(x => x.Items).ToList());
        }

        private void Tabs_CurrentPageChanged(object sender, EventArgs e) => RefreshMenu();

        public object GetChildLayoutInfo(object child) => null;

        public void InsertChild(object child, object childLayoutInfo)
        {
            Content = child as VisualElement;
            VisualController = Content != null ? new XamFormsControlInfo(Content) : null;
            if (Content != null)
                Content.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Element.Parent)) RefreshMenu(); };
            RefreshMenu();
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public IList GetChildren() => Content != null ? new object[] { Content } : Array.Empty<object>();

        public bool RemoveChild(object child)
        {
            // Only reports whether the child is the current content; Content itself is left as it
            // is.
            return child == Content;
        }

        public void Close() => Closed?.Invoke(this, EventArgs.Empty);
    }
}
