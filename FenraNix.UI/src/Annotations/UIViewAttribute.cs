using System;
using System.ComponentModel;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <summary>
    /// Displays a view <see cref="UIElement"/> for property or class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class UIViewAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Hides UIGroupBorder
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HideGroupBorder { get; set; }

        public string StartupActiveMember { get; set; }
        [RelatedProperty(typeof(string))]
        public string ActiveMemberProperty { get; set; }
        [RelatedProperty(IsOneWay = true, IsReveresDirection = true)]
        public string ViewInstanceProperty { get; set; }
    }
}
