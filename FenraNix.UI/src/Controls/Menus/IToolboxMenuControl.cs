/*
 * Context-menu control with an int MaximumItems setting.
 */
using FenraNix.UI.Design.Controls;

namespace FenraNix.UI.Controls.Menus
{
    public interface IToolboxMenuControl : IControlWithContextMenu
    {
        int MaximumItems { get; set; }
    }
}
