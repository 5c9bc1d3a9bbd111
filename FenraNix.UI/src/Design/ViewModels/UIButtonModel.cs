/*
 * Describes a button in the view-model tree: an optional icon, display text and command, plus a
 * nullable flag for showing only the image. Visitors reach it through Accept.
 */
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Views;

namespace FenraNix.UI.Design.ViewModels
{
    public class UIButtonModel : UIViewModel
    {
        // Properties

        public bool? ImageOnly { get; set; }
        public UIElementIcon Image { get; set; }
        public UIElementDisplay Text { get; set; }
        public UIElementCommand Command { get; set; }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitButtonModel(this);
        }

        public override string ToString()
        {
            // Text wins over Command; with neither set the result is "Button: null".
            return $"Button: {(Text != null ? Text.ToString() : Command != null ? Command.ToString() : "null")}";
        }
    }
}
