/*
 * Declares the list attribute for tree views. It describes the hierarchy either by a parent member
 * with child-node collections or by parent and key members, and adds options for recursive
 * display, for skipping the root data source and for a related focused-parent property.
 */
using System;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [AttributeUsage(AttributeTargets.Property)]
    public class UITreeAttribute : UIListBaseAttribute
    {
        public string KeyMember { get; set; }
        public string ParentMember { get; set; }
        public string ChildNodesMember { get; set; }
        public string IsLeafMember { get; set; }

        public bool ForceRecursiveView { get; set; }
        public bool SkipRootDataSource { get; set; }

        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItem, Suffix = "FocusedParent", IsOneWay = true, IsReveresDirection = true)]
        public string FocusedParentProperty { get; set; }

        /// <exclude />
        public UITreeAttribute(string childNodesMember)
        {
            ChildNodesMember = childNodesMember;
        }
        /// <exclude />
        public UITreeAttribute(string parentMember, string childNodesMember)
        {
            ParentMember = parentMember;
            ChildNodesMember = childNodesMember;
        }
        /// <exclude />
        public UITreeAttribute(string parentOrParentKeyMember, string childNodesOrKeyMember, bool isKey)
        {
            // ParentMember is set either way; isKey only chooses the meaning of the second string.
            // For example, ("ParentId", "Id", true) sets KeyMember and leaves ChildNodesMember
            // null, while false stores "Id" as ChildNodesMember.
            ParentMember = parentOrParentKeyMember;
            if (isKey)
                KeyMember = childNodesOrKeyMember;
            else
                ChildNodesMember = childNodesOrKeyMember;
        }
        /// <exclude />
        public UITreeAttribute(UIListViewType viewType, string parentMember, string childNodesMember)
        {
            ViewType = viewType;
            ParentMember = parentMember;
            ChildNodesMember = childNodesMember;
        }
    }
}
