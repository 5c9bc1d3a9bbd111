/*
 * Container contract with a settable untyped ActiveChild and an ActiveChildChanged event.
 */
using System;

namespace FenraNix.UI.Controls.Layouts
{
    public interface ISwitchContentControl : IContainerControl
    {
        event EventHandler ActiveChildChanged;

        object ActiveChild { get; set; }
    }
}
