/*
 * Recent view with a title, tag and content panel switch, two read-only panels whose Items hold
 * IRecentViewItemBase, and factories for tab, label, button and separator items.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRecentViewControl
    {
        event EventHandler Disposed;

        string Title { get; set; }
        object Tag { get; set; }
        bool ShowContentPanel { get; set; }

        IRecentViewPanel MainPanel { get; }
        IRecentViewPanel DefaultContentPanel { get; }

        IRecentViewTabItem CreateTabItem();
        IRecentViewLabelItem CreateLabelItem();
        IRecentViewButtonItem CreateButtonItem();
        IRecentViewItemSeparator CreateSeparator();
    }
}
