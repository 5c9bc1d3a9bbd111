/*
 * Sets view-model resolution for Xamarin.Forms: labels sit above controls, and check boxes never
 * get an internal label while other controls keep the base default.
 */
using ELMEVEX.Core;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.Design.Models;
using ELMEVEX.UI.Design.Models.Controls;

namespace ELMEVEX.UI.XamForms.Design
{
    public class XamFormsViewModelResolver : UIViewModelResolver
    {
        protected override bool LabelsOnTop => true;

        protected override bool HasInternalLabelByDefault(UIProperty property)
        {
            return property.Control.Kind != UIControlKind.CheckBox &&
                   base.HasInternalLabelByDefault(property);
        }
    }
}
