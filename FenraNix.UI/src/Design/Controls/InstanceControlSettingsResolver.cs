/*
 * Resolves instance controls for UIControlAttribute. It ignores the attribute and returns the
 * settings CreateSettings creates.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class InstanceControlSettingsResolver : ControlSettingsResolver<UIControlAttribute, InstanceControlSettings>
    {
        protected override InstanceControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIControlAttribute attribute)
        {
            return CreateSettings();
        }
    }
}
