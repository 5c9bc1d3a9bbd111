/*
 * Collects the toolbar items visible for a page, including those of nested pages.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    static class XamFormsExtensions
    {
        /// <summary>
        /// Recursion follows the visible branch: a master/detail page adds the master's items while
        /// the master is presented and the detail's otherwise, and a page container such as a
        /// navigation or tabbed page adds its current page's items. For example, a detail
        /// NavigationPage showing page P yields the root items, then the navigation page's, then
        /// P's.
        /// </summary>
        public static IList<ToolbarItem> GetToolbarItems(this Page page)
        {
            var list = new List<ToolbarItem>(page.ToolbarItems);
            var masterDetail = page as MasterDetailPage;
            if (masterDetail != null)
            {
                if (masterDetail.IsPresented)
                {
                    if (masterDetail.Master != null)
                        list.AddRange(masterDetail.Master.GetToolbarItems());
                }
                else
                {
                    if (masterDetail.Detail != null)
                        list.AddRange(masterDetail.Detail.GetToolbarItems());
                }
            }
            else
            {
                var container = page as IPageContainer<Page>;
                if (container != null)
                {
                    if (container.CurrentPage != null)
                        list.AddRange(container.CurrentPage.GetToolbarItems());
                }
            }

            return list;
        }
    }
}
