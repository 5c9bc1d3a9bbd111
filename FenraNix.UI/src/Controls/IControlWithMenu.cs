/*
 * Control contract exposing its menu controller.
 */
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.Controls
{
    public interface IControlWithMenu : IControl
    {
        MenuController MenuController { get; }
    }
}
