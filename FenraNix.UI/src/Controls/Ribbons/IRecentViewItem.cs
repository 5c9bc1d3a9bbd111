/*
 * Clickable recent view item with Caption, untyped Image and Tag.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRecentViewItem : IRecentViewItemBase
    {
        event EventHandler Click;

        string Caption { get; set; }
        object Image { get; set; }
        object Tag { get; set; }
    }
}
