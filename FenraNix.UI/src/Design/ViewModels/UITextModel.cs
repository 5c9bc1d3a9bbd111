/*
 * Describes a plain text element with one display value. Visitors reach it through Accept, and
 * ToString prints "Text: null" when no value is set.
 */
using FenraNix.UI.Components;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    public class UITextModel : UIViewModel
    {
        // Properties

        public UIElementDisplay Text { get; set; }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitTextModel(this);
        }

        public override string ToString() => "Text: " + (Text != null ? Text.ToString() : "null");
    }
}
