/*
 * Dock view kinds; Tabbed is 0 and therefore the default.
 */
namespace FenraNix.UI.Controls.Panels
{
    public enum DockViewType
    {
        Tabbed,
        Mdi,
        Widget,
        WindowsUI
    }
}
