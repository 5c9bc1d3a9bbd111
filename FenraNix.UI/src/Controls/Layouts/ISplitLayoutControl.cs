/*
 * Two-panel layout with read-only Panel1 and Panel2 content controls, collapse flags, a splitter
 * visibility switch and a double SplitterPosition.
 */
namespace FenraNix.UI.Controls.Layouts
{
    public interface ISplitLayoutControl : ILayoutControl
    {
        IContentControl Panel1 { get; }
        IContentControl Panel2 { get; }

        bool AllowCollapse { get; set; }
        bool IsCollapsed { get; set; }

        bool SplitterVisible { get; set; }
        double SplitterPosition { get; set; }
    }
}
