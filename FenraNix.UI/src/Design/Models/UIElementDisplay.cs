using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A text shown by an element: constant (Text) or bound to a member (TextMember).
    /// </summary>
    public class UIElementDisplay
    {
        public LocalizedString Text { get; set; }
        public IPropertyDescriptor TextMember { get; set; }
        public IDisplayProvider TextProvider { get; set; }

        public UIElementDisplay()
        {
        }
        public UIElementDisplay(LocalizedString text)
        {
            Text = text;
        }

        public bool IsEmpty => Text.IsEmpty && TextMember == null && TextProvider == null;

        /// <summary>
        /// The member to bind the text to; null when the text is constant.
        /// </summary>
        public IPropertyDescriptor ToPropertyDescriptor() => TextMember;

        public override string ToString() => TextMember != null ? "[" + TextMember.Name + "]" : Text.ToString();
    }
}
