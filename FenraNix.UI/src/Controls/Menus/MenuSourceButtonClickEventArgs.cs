using System;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// Click of a menu button, with the platform control that was clicked.
    /// </summary>
    public class MenuSourceButtonClickEventArgs : EventArgs
    {
        public object Caller { get; }

        public MenuSourceButtonClickEventArgs(object caller)
        {
            Caller = caller;
        }
    }
}
