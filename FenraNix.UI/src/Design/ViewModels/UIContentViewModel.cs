/*
 * View model wrapping at most one other view: the tree walk sees that view as its single child,
 * and a visitor receives the model through its content-view method, whose result Accept returns.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A view that shows one other view.
    /// </summary>
    public class UIContentViewModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIViewModel Content { get; set; }

        // Tree

        public IEnumerable<UIVisualModel> GetChildren()
        {
            if (Content != null)
                yield return Content;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitContentViewModel(this);
        }
    }
}
