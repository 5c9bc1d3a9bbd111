using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A frame around one view; also used alone as the layout of a container's content.
    /// </summary>
    public class UIFrameViewModel : UIViewModel, IUIVisualModelTree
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
            return visitor.VisitFrameViewModel(this);
        }
    }
}
