using System;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.XamForms.Controls.Panels;
using ELMEVEX.Utils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    using Desktop.Controls;

    public class XamFormsDynamicViewController : IDynamicViewContainer
    {
        private readonly Action<object> m_insertContent;
        private readonly Action<object> m_removeContent;

        public IDynamicViewContainer ParentContainer => null;
        public IDynamicViewManager Manager { get; }

        public XamFormsDynamicViewController(Application application)
        {
            Guard.ArgumentNotNull(application, "application");

            Manager = UIViewGenerator.Default.ControlFactory.CreateDynamicViewManager(this);
            m_insertContent = x => application.MainPage = x is Page page ? page : new ContentPageControl() { Content = (View)x };
            m_removeContent = x => application.MainPage = null;
        }

        public XamFormsDynamicViewController(ContentPage page)
        {
            Guard.ArgumentNotNull(page, "page");

            Manager = UIViewGenerator.Default.ControlFactory.CreateDynamicViewManager(this);
            m_insertContent = x => page.Content = x is Page ? ((ContentPage)x).Content : (View)x;
            m_removeContent = x => page.Content = null;
        }

        public XamFormsDynamicViewController(MasterDetailPage page)
        {
            Guard.ArgumentNotNull(page, "page");

            Manager = UIViewGenerator.Default.ControlFactory.CreateDynamicViewManager(this);
            m_insertContent = x => page.Detail = x is Page ? new NavigationPage((Page)x) { Title = ((Page)x).Title } : (Page)new ContentPageControl() { Content = (View)x };
            m_removeContent = x => page = null;
        }


        public object GetChildLayoutInfo(object child) => null;
        public void InsertChild(object child, object childLayoutInfo) => m_insertContent(child);
        public void RemoveChild(object child) => m_removeContent(child);
    }
}
