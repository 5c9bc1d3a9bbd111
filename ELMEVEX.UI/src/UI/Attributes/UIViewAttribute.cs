/*
 * View settings for a class or property: header visibility, group border hiding, and a startup
 * active member or a property that names the active member.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UIViewAttribute : Attribute
    {
        public bool ShowHeader { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HideGroupBorder { get; set; }

        public string StartupActiveMember { get; set; }

        public string ActiveMemberProperty { get; set; }
    }
}
