/*
 * Resolves progress control settings, ignoring the UIProgressAttribute and returning the settings
 * CreateSettings creates.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class ProgressControlSettingsResolver : ControlSettingsResolver<UIProgressAttribute, ProgressControlSettings>
    {
        protected override ProgressControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIProgressAttribute attribute)
        {
            return CreateSettings();
        }
    }
}
