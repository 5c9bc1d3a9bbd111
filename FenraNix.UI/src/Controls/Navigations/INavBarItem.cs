/*
 * Nav bar item with untyped Icon, Caption, visibility and a Click event.
 */
using System;

namespace FenraNix.UI.Controls.Navigations
{
    public interface INavBarItem
    {
        event EventHandler Click;

        object Icon { get; set; }
        string Caption { get; set; }
        bool IsVisible { get; set; }
    }
}
