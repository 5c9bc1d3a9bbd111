/*
 * Scroll view model wrapping at most one view, which is its only tree child, plus optional minimum
 * width and height; visitors receive it through their scroll-view method.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A scrolled view (UIScrollAttribute).
    /// </summary>
    public class UIScrollViewModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIViewModel Content { get; set; }
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }
        /// <summary>
        /// Zero or negative sizes count as unset; MinWidth 0 with MinHeight 200 gives true.
        /// </summary>
        public bool HasMinSize => MinWidth > 0 || MinHeight > 0;

        // Tree

        public IEnumerable<UIVisualModel> GetChildren()
        {
            if (Content != null)
                yield return Content;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitScrollViewModel(this);
        }
    }
}
