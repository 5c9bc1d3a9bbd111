/*
 * Collects a page's toolbar items, with the page's own items first, then recursively the items of
 * the child page being shown. For a MasterDetailPage that is the master while IsPresented is true
 * and the detail otherwise; for a page container it is the current page. A missing child page adds
 * nothing, and the result is a new list that the caller may change freely.
 */
using System.Collections.Generic;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls
{
    internal static class XamFormsExtensions
    {
        public static IList<ToolbarItem> GetToolbarItems(this Page page)
        {
            var items = new List<ToolbarItem>(page.ToolbarItems);

            if (page is MasterDetailPage md)
            {
                if (md.IsPresented)
                {
                    if (md.Master != null)
                        items.AddRange(md.Master.GetToolbarItems());
                }
                else if (md.Detail != null)
                {
                    items.AddRange(md.Detail.GetToolbarItems());
                }
            }
            else if (page is IPageContainer<Page> pb)
            {
                if (pb.CurrentPage != null)
                    items.AddRange(pb.CurrentPage.GetToolbarItems());
            }

            return items;
        }
    }
}
