/*
 * IDockElement extension hidden from editor member lists, with one permission flag per docking
 * target and a Dock position.
 */
using System.ComponentModel;

namespace FenraNix.UI.Controls.Panels
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDockPanelLegacy : IDockElement
    {
        bool AllowDockAsTabbedDocument { get; set; }
        bool AllowDockFill { get; set; }
        bool AllowDockLeft { get; set; }
        bool AllowDockRight { get; set; }
        bool AllowDockTop { get; set; }
        bool AllowDockBottom { get; set; }
        /// <summary>
        /// Each DockPanelStyle value except Float has a matching AllowDock flag above.
        /// </summary>
        DockPanelStyle Dock { get; set; }
    }
}
