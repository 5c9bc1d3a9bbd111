namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UIListAttribute : UIDataTypeAttribute
    {
        public UIListAttribute()
        {
            Editable = true;
            ShowDetails = true;
        }

        public bool Editable { get; set; }

        public bool ReadOnly { get; set; }

        public bool ShowDetails { get; set; }

        public bool ShowMenu { get; set; }

        public bool ShowFind { get; set; }

        public UIListViewType ViewType { get; set; }

        public UIListSelectMode SelectMode { get; set; }

        public bool IsTreeMode => (!string.IsNullOrEmpty(ParentMember) && !string.IsNullOrEmpty(KeyMember)) ||
            !string.IsNullOrEmpty(ChildNodesMember);

        // key member for data model:
        public string KeyMember { get; set; }

        // member with parent entity
        public string ParentMember { get; set; }

        // member with child nodes collection - alternative for KeyMember+ParentMember:
        public string ChildNodesMember { get; set; }

        public string GroupMember { get; set; }

        public string GroupMemberProperty { get; set; }

        // Data member for storing filter in Find panel:
        public string FindFilterTextProperty { get; set; }

        public string FocusedRowProperty { get; set; }

        public string SelectedRowsProperty { get; set; }

        public string AddCommand { get; set; }

        public string AddChildCommand { get; set; }

        public string DeleteCommand { get; set; }

        public string EnterCommand { get; set; }

        // you can use this if you need custom select member (for example for master-detail between lists)
        public Type LinkResolverType { get; set; }

        public virtual ILinkResolver GetLinkResolver() =>
            LinkResolverType != null ? (ILinkResolver)Activator.CreateInstance(LinkResolverType) : null;
    }
}
