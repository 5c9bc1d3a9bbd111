/*
 * Menu element contract that adds a Click event and visibility and enabled flags.
 */
using System;

namespace FenraNix.UI.Controls
{
    public interface IButton : IMenuElement
    {
        /// <summary>
        /// Click event.
        /// </summary>
        event EventHandler Click;

        bool IsVisible { get; set; }
        bool IsEnabled { get; set; }
    }
}
