/*
 * Header button with untyped Image, Caption and a Click event.
 */
using System;

namespace FenraNix.UI.Controls.Panels
{
    public interface ICustomHeaderButton
    {
        event EventHandler Click;

        object Image { get; set; }
        string Caption { get; set; }
    }
}
