using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Icon of an element: constant (Icon) or bound to a member (IconMember).
    /// </summary>
    public class UIElementIcon
    {
        public object Icon { get; set; }
        public IPropertyDescriptor IconMember { get; set; }

        public bool IsEmpty => Icon == null && IconMember == null;
        /// <summary>
        /// The member to bind the icon to; null when the icon is constant.
        /// </summary>
        public IPropertyDescriptor ToPropertyDescriptor() => IconMember;

    }
}
