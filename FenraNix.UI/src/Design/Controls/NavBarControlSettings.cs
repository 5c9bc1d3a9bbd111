/*
 * Settings for a full-view navigation bar: member names read from each item and each group (group
 * id, icon, display text and link), descriptors for the group source and active item properties, a
 * find box flag that defaults to true, and an enter command.
 */
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class NavBarControlSettings : UIControlSettings
    {
        public string ItemGroupIdMember { get; set; }
        public string ItemIconMember { get; set; }
        public string ItemDisplayMember { get; set; }
        public string ItemLinkMember { get; set; }
        public IPropertyDescriptor GroupSourceProperty { get; set; }
        public string GroupIdMember { get; set; }
        public string GroupIconMember { get; set; }
        public string GroupDisplayMember { get; set; }
        public IPropertyDescriptor ActiveItemProperty { get; set; }
        public bool ShowFind { get; set; } = true;
        public UIElementCommand EnterCommand { get; set; }

        protected internal override bool IsFullViewControl() => true;
    }
}
