/*
 * Groups one content view model with an optional label model and an optional description model.
 * Visitors reach it through Accept.
 */
namespace FenraNix.UI.Design.ViewModels
{
    public class UIFormGroupModel : UIViewModel
    {
        // Properties

        public UILabelModel Label { get; set; }
        public UIViewModel Content { get; set; }
        public UILabelModel Description { get; set; }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitFormGroupModel(this);
        }
    }
}
