/*
 * Nav bar group with caption, untyped icon, a get-only item list, and expanded and visibility
 * flags.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Navigations
{
    public interface INavBarGroup
    {
        string Caption { get; set; }
        object Icon { get; set; }
        IList<INavBarItem> Items { get; }
        bool Expanded { get; set; }
        bool IsVisible { get; set; }
    }
}
