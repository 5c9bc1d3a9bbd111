/*
 * Settings for a full-view multi-workspace control: the model property that holds the active
 * workspace, and the member name used as a workspace id.
 */
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class MultiWorkspaceControlSettings : UIControlSettings
    {
        public IPropertyDescriptor ActiveWorkspaceMember { get; set; }
        public string IdMember { get; set; }

        protected internal override bool IsFullViewControl() => true;
    }
}
