/*
 * Wraps a collection shown as master and detail: the content view model is the only tree child,
 * while the collection's data model and settings travel with it to the visitor.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A collection shown as master and detail (UIListViewType.TreeAsMasterDetail).
    /// </summary>
    public class UICollectionMasterDetailViewModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIViewModel Content { get; set; }
        public UIDataControlModel CollectionMemberModel { get; set; }
        public CollectionControlSettings CollectionSettings { get; set; }

        // Tree

        public IEnumerable<UIVisualModel> GetChildren()
        {
            // Yields nothing when Content is unset, so a tree walk sees no children.
            if (Content != null)
                yield return Content;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            // The visitor picks its handler by this concrete type.
            return visitor.VisitCollectionMasterDetailViewModel(this);
        }
    }
}
