/*
 * Describes label text, optionally tied to a related property, with a format string and a link.
 * Visitors reach it through Accept.
 */
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    public class UILabelModel : UIViewModel
    {
        // Properties

        public IPropertyDescriptor RelatedProperty { get; set; }

        public UIElementDisplay Text { get; set; }
        public string TextFormat { get; set; }
        public UIElementLink Link { get; set; }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitLabelModel(this);
        }

        /// <summary>
        /// Falls back to "Label: null" when no text is set.
        /// </summary>
        public override string ToString() => "Label: " + (Text != null ? Text.ToString() : "null");
    }
}
