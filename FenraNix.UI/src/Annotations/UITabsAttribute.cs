using System;

namespace FenraNix.UI.Annotations
{
    /// <summary>
    /// The collection is shown as tabs, one view per item; ActiveViewProperty holds the id of the active tab.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UITabsAttribute : UISectionsAttribute
    {
        public string ActiveViewProperty { get; set; }

        public UITabsAttribute() { }
        public UITabsAttribute(string viewMember) : base(viewMember) { }
        public UITabsAttribute(string viewMember, string displayMember) : base(viewMember, displayMember) { }
    }
}
