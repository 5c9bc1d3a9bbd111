/*
 * Crumb bar item with a Caption and a Click event.
 */
using System;

namespace FenraNix.UI.Controls.Navigations
{
    public interface ICrumbBarItem
    {
        event EventHandler Click;

        string Caption { get; set; }
    }
}
