/*
 * Copies the crumb bar attribute's display and link member names into new crumb bar settings.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class CrumbBarControlSettingsResolver : ControlSettingsResolver<UICrumbBarAttribute, CrumbBarControlSettings>
    {
        protected override CrumbBarControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UICrumbBarAttribute attribute)
        {
            var s = CreateSettings();
            // The attribute is read directly here, so this step needs a non-null attribute.
            s.DisplayMember = attribute.DisplayMember;
            s.LinkMember = attribute.LinkMember;
            return s;
        }
    }
}
