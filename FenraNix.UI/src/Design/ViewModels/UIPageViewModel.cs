using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A page (usually a multi page) placed inside a view.
    /// </summary>
    public class UIPageViewModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIPageModel Page { get; set; }

        // Tree

        public IEnumerable<UIVisualModel> GetChildren()
        {
            if (Page != null)
                yield return Page;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitPageViewModel(this);
        }
    }
}
