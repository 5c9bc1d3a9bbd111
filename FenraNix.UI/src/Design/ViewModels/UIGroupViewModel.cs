/*
 * Captioned group view model: Icon, Label and ContextMenu describe the caption, while only Content
 * takes part in the tree walk, and visitors receive the group through their group-view method.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A group of views with a caption (a UIPropertyGroup).
    /// </summary>
    public class UIGroupViewModel : UIViewModel, IUIVisualModelTree
    {
        // Properties

        public UIElementIcon Icon { get; set; }
        public UIElementLabel Label { get; set; }
        public UIViewModel Content { get; set; }
        public UIContextMenuModel ContextMenu { get; set; }

        // Tree

        public IEnumerable<UIVisualModel> GetChildren()
        {
            if (Content != null)
                yield return Content;
        }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitGroupViewModel(this);
        }

        /// <summary>
        /// Writes "Group: null" when no label is set instead of failing on a null Label.
        /// </summary>
        public override string ToString() => "Group: " + (Label != null ? Label.ToString() : "null");
    }
}
