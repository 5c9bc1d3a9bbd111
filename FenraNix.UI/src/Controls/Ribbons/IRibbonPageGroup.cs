/*
 * Ribbon group with icon, caption, a get-only link list and InsertItemLink, which takes a position
 * and an item.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonPageGroup
    {
        IList<IRibbonItemLink> ItemLinks { get; }

        object Icon { get; set; }
        string Caption { get; set; }

        IRibbonItemLink InsertItemLink(int index, IRibbonItem item);
    }
}
