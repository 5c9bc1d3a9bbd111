/*
 * Page model holding at most one view, which it yields as its sole tree child when set; visitors
 * handle it through their content-page method.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A page that shows one view.
    /// </summary>
    public class UIContentPageModel : UIPageModel
    {
        // Properties

        public UIViewModel Content { get; set; }

        // Tree

        public override IEnumerable<UIVisualModel> GetChildren()
        {
            // An unset Content gives an empty child sequence rather than a null entry.
            if (Content != null)
                yield return Content;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitContentPageModel(this);
        }

        public override string ToString() => "ContentPage: " + Name;
    }
}
