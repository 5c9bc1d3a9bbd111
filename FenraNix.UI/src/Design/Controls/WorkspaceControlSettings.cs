/*
 * Carries the resolved options for a workspace control: the view type, descriptors for the active
 * window and panel, member names for the id, panel flag and view, and whether closing is allowed.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class WorkspaceControlSettings : UIControlSettings
    {
        public UIWorkspaceViewType ViewType { get; set; }
        public IPropertyDescriptor ActiveWindowMember { get; set; }
        public IPropertyDescriptor ActivePanelMember { get; set; }
        public string IdMember { get; set; }
        public string IsPanelMember { get; set; }
        public string ViewMember { get; set; }
        public bool AllowClose { get; set; } = true;

        protected internal override bool IsFullViewControl() => true;
    }
}
