/*
 * Control contract exposing its context menu controller.
 */
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.Controls
{
    public interface IControlWithContextMenu : IControl
    {
        IContextMenuController ContextMenuController { get; }
    }
}
