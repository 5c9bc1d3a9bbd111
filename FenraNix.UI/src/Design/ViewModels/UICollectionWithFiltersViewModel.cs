/*
 * Pairs a collection view model with the property that supplies its filter view; only Content is
 * exposed as a tree child, and visitors reach it through VisitCollectionWithFiltersViewModel.
 */
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A collection with a filters view (UIListAttribute.FiltersViewProperty).
    /// </summary>
    public class UICollectionWithFiltersViewModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIViewModel Content { get; set; }
        public IPropertyDescriptor FilterViewProperty { get; set; }

        // Tree

        public IEnumerable<UIVisualModel> GetChildren()
        {
            // An unset Content yields an empty sequence rather than null.
            if (Content != null)
                yield return Content;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitCollectionWithFiltersViewModel(this);
        }
    }
}
