/*
 * Declares the attribute for a property shown as a workspace of windows and panels. It names
 * related properties for the active window and the active panel, plus the item members for id,
 * panel flag and view, and closing stays allowed unless AllowClose is set to false.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [AttributeUsage(AttributeTargets.Property)]
    public class UIWorkspaceAttribute : UIDataTypeAttribute
    {
        public UIWorkspaceViewType ViewType { get; set; }
        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItem)]
        public string ActiveWindowProperty { get; set; }
        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItem)]
        public string ActivePanelProperty { get; set; }
        public string IdMember { get; set; }
        public string IsPanelMember { get; set; }
        public string ViewMember { get; set; }

        [DefaultValue(true)]
        public bool AllowClose { get; set; } = true;

        /// <exclude />
        public UIWorkspaceAttribute() { }
        /// <exclude />
        public UIWorkspaceAttribute(string activeWindowProperty)
        {
            ActiveWindowProperty = activeWindowProperty;
        }
        /// <exclude />
        public UIWorkspaceAttribute(string activeWindowProperty, string idMember)
        {
            ActiveWindowProperty = activeWindowProperty;
            IdMember = idMember;
        }
        /// <exclude />
        public UIWorkspaceAttribute(string activeWindowProperty, string idMember, string activePanelProperty, string isPanelMember)
        {
            // The positional order is window property, id member, panel property, then panel flag
            // member, which differs from the order the properties are declared in, so arguments
            // must follow the signature.
            ActiveWindowProperty = activeWindowProperty;
            ActivePanelProperty = activePanelProperty;
            IdMember = idMember;
            IsPanelMember = isPanelMember;
        }
    }
}
