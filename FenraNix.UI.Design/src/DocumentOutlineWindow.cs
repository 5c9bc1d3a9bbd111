/*
 * Presents the designer's models as a tree built from each element's TreeParent and TreeChildren,
 * with the focused node bound to ElementsFocusedItem. The tree starts focused on the root model.
 * The Delete key runs Remove, which removes the designer's active element and does nothing when
 * none is active.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    [UIExperimentalFlag("NoMargins")]
    internal class DocumentOutlineWindow : ViewModelUnitDesignerWindow
    {
        public override bool IsPanel => false;


        [UIControlSetting("ShowBorder", false)]
        [UITree(nameof(ViewModelDesignerElement.TreeParent), nameof(ViewModelDesignerElement.TreeChildren),
            false,
            DeleteCommand = nameof(Remove),
            Editable = false,
            FocusedItemProperty = nameof(ElementsFocusedItem),
            ShowMenu = false,
            ShowColumns = false
        )]
        [UIControlSetting("AutoExpand", true)]
        public IList<ViewModelDesignerElement> Elements => UnitDesigner.Models;

        public ViewModelDesignerElement ElementsFocusedItem { get; set; }


        public DocumentOutlineWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
            ElementsFocusedItem = unitDesigner.RootModel;
        }


        [UICommand(UIKey.Delete)]
        public void Remove()
        {
            var model = UnitDesigner.ActiveElement;
            if (model != null)
                UnitDesigner.Remove(model);
        }
    }
}
