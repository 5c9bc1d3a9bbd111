/*
 * Ribbon that adds a MenuButtonClicked event.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonControlWithMenuButton : IRibbonControl
    {
        event EventHandler MenuButtonClicked;
    }
}
