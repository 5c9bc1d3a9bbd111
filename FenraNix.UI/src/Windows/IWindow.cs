using System;
using FenraNix.UI.Controls;

namespace FenraNix.UI.Windows
{
    /// <summary>
    /// A platform window (dialog, form, popup or page) that shows a view.
    /// </summary>
    public interface IWindow : IContentControl, IControlWithClose, IControlWithCaption, IControlWithIcon, IControlWithMenu, IControlWithPadding
    {
        event EventHandler Opened;
        event EventHandler Activated;
        event EventHandler Deactivated;

        /// <summary>
        /// The window container (IWindowHandle) that owns the window.
        /// </summary>
        object Container { get; set; }

        bool TryBringToFront();
    }
}
