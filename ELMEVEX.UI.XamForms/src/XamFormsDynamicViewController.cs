/*
 * Lets an application, a ContentPage or a MasterDetailPage act as the top-level container for one
 * dynamic view. Each constructor captures a pair of insert and remove delegates for its target, so
 * InsertChild and RemoveChild work the same way whatever the host is, and m_content tracks the
 * single current child.
 */
using System;
using System.Collections;
using FenraNix.UI.Design;
using ELMEVEX.UI.XamForms.Controls.Panels;
using ELMEVEX.Utils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    using FenraNix.UI.Controls;

    public class XamFormsDynamicViewController : IDynamicViewContainer
    {
        private readonly Action<object> m_insertContent;
        private readonly Action<object> m_removeContent;
        private object m_content;

        public IDynamicViewContainer ParentContainer => null;
        public IDynamicViewManager Manager { get; }
        public IControlVisualController VisualController { get; }

        public XamFormsDynamicViewController(Application application)
        {
            Guard.ArgumentNotNull(application, "application");

            Manager = new DynamicViewManager(this);
            // A page becomes the main page as it is; a plain view is wrapped in a
            // ContentPageControl. VisualController stays null for this host.
            m_insertContent = x => application.MainPage = x is Page page ? page : new ContentPageControl(false) { Content = (View)x };
            m_removeContent = x => application.MainPage = null;
        }

        public XamFormsDynamicViewController(ContentPage page)
        {
            Guard.ArgumentNotNull(page, "page");

            Manager = new DynamicViewManager(this);
            VisualController = new XamFormsControlInfo(page);
            // When given a page, only its Content view is moved into the host page.
            m_insertContent = x => page.Content = x is Page ? ((ContentPage)x).Content : (View)x;
            m_removeContent = x => page.Content = null;
        }

        public XamFormsDynamicViewController(MasterDetailPage page)
        {
            Guard.ArgumentNotNull(page, "page");

            Manager = new DynamicViewManager(this);
            VisualController = new XamFormsControlInfo(page);
            // A page is wrapped in a NavigationPage that keeps its Title; a plain view gets a
            // ContentPageControl.
            m_insertContent = x => page.Detail = x is Page ? new NavigationPage((Page)x) { Title = ((Page)x).Title } : (Page)new ContentPageControl(false) { Content = (View)x };
            // Removal shows an empty ContentPage rather than leaving the detail unset.
            m_removeContent = x => page.Detail = new ContentPage();
        }


        public object GetChildLayoutInfo(object child) => null;
        public IList GetChildren() => m_content != null ? new[] { m_content } : Array.Empty<object>();
        public void InsertChild(object child, object childLayoutInfo) { m_insertContent(child); m_content = child; }
        /// <summary>
        /// Whatever child is passed, the host content is cleared and true is returned.
        /// </summary>
        public bool RemoveChild(object child) { m_removeContent(child); m_content = null; return true; }
    }
}
