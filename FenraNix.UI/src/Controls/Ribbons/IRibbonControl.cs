/*
 * Ribbon contract with pages of groups, a flat item list, and link lists for the quick toolbar,
 * page header and status areas, with factories for pages, groups and items of a chosen
 * RibbonItemType.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonControl : IVisualControl
    {
        IList<IRibbonPage> Pages { get; }
        IList<IRibbonItem> Items { get; }
        IList<IRibbonItemLink> QuickToolbarItemLinks { get; }
        IList<IRibbonItemLink> PageHeaderItemLinks { get; }
        IList<IRibbonItemLink> StatusItemLinks { get; }

        IRibbonPage SelectedPage { get; set; }

        IRibbonPageGroup CreatePageGroup();
        IRibbonPage CreatePage();
        IRibbonItem CreateItem(RibbonItemType type);

        /// <summary>
        /// The link lists are get-only; these Insert methods take a position and an item and return
        /// an IRibbonItemLink, which exposes an Item.
        /// </summary>
        IRibbonItemLink InsertQuickToolbarItemLink(int index, IRibbonItem item);
        IRibbonItemLink InsertPageHeaderItemLink(int index, IRibbonItem item);
        IRibbonItemLink InsertStatusItemLink(int index, IRibbonItem item);
    }
}
