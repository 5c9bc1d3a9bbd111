/*
 * Describes a toolbox built from a context menu model, with an item limit held in MaximumItems.
 * Visitors reach it through Accept.
 */
using System;

namespace FenraNix.UI.Design.ViewModels
{
    public class UIToolboxModel : UIViewModel
    {
        // Properties

        public UIContextMenuModel Menu { get; set; }
        public int MaximumItems { get; set; }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitToolboxModel(this);
        }

        // Object

        public override string ToString() => "Toolbox";
    }
}
