/*
 * Exposes the designer's currently active element for editing, read from the designer on every
 * access.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    internal class SettingsWindow : ViewModelUnitDesignerWindow
    {
        public override bool IsPanel => false;

        [UILayout(9)]
        public ViewModelDesignerElement View => UnitDesigner.ActiveElement;


        public SettingsWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
        }
    }
}
