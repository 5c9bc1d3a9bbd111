using System;

namespace FenraNix.UI.Controls
{
    public interface IControlVisualController
    {
        event EventHandler VisibleChanged;

        UIPlatform Platform { get; }
        /// <summary>
        /// Platform object e.g.: WpfControl
        /// </summary>
        object Control { get; }
        /// <summary>
        /// Platform object e.g.: WpfControl
        /// </summary>
        object Parent { get; }

        ControlVisibilityState State { get; }
        bool IsVisible { get; set; }
        bool IsEnabled { get; set; }
    }
}
