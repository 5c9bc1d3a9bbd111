/*
 * Two-panel splitter with orientation, panel access, splitter lock, collapse state and an int
 * position, plus events for splitter moves and panel collapse.
 */
using System;

namespace FenraNix.UI.Controls.Panels
{
    public interface ISplitContainerControl : IVisualControl
    {
        event EventHandler SplitterPositionChanged;
        event EventHandler PanelCollapsed;

        bool Horizontal { get; set; }
        ISplitPanel Panel1 { get; }
        ISplitPanel Panel2 { get; }
        /// <summary>
        /// FixedPanel and CollapsePanel take SplitPanelIdentity, so None is a valid value for
        /// either.
        /// </summary>
        SplitPanelIdentity FixedPanel { get; set; }
        SplitPanelIdentity CollapsePanel { get; set; }
        bool IsSplitterFixed { get; set; }
        bool IsPanelCollapsed { get; set; }
        int SplitterPosition { get; set; }
    }
}
