/*
 * Wrap layout model: a direction and an ordered list of views that are also its tree children;
 * visitors receive it through their wrap-layout method.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// Views that wrap into lines.
    /// </summary>
    public class UIWrapLayoutModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIWrapDirection Direction { get; set; }
        public IList<UIViewModel> Children { get; } = new List<UIViewModel>();

        // Tree

        public IEnumerable<UIVisualModel> GetChildren() => Children;

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitWrapLayoutModel(this);
        }

        /// <summary>
        /// Reports the direction and child count only, not the children themselves.
        /// </summary>
        public override string ToString() => "Wrap " + Direction + ": " + Children.Count;
    }
}
