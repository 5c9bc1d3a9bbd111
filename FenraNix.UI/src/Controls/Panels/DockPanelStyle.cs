/*
 * Dock positions; Float is 0 and therefore the enum's default value.
 */
namespace FenraNix.UI.Controls.Panels
{
    public enum DockPanelStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }
}
