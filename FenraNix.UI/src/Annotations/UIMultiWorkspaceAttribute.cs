/*
 * Declares the attribute for a property shown as several workspaces, naming a related property
 * that holds the active workspace and the item member that identifies each workspace. The
 * constructors only fill these two names positionally, active workspace first.
 */
using System;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [AttributeUsage(AttributeTargets.Property)]
    public class UIMultiWorkspaceAttribute : UIDataTypeAttribute
    {
        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItem)]
        public string ActiveWorkspaceProperty { get; set; }
        public string IdMember { get; set; }

        /// <exclude />
        public UIMultiWorkspaceAttribute() { }
        /// <exclude />
        public UIMultiWorkspaceAttribute(string activeWorkspaceProperty)
        {
            ActiveWorkspaceProperty = activeWorkspaceProperty;
        }
        /// <exclude />
        public UIMultiWorkspaceAttribute(string activeWorkspaceProperty, string idMember)
        {
            ActiveWorkspaceProperty = activeWorkspaceProperty;
            IdMember = idMember;
        }
    }
}
