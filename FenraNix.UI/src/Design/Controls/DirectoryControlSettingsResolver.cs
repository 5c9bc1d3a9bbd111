/*
 * Resolves directory control settings. The UIDirectoryAttribute contributes nothing, so each
 * property gets the settings just as CreateSettings returns them.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class DirectoryControlSettingsResolver : ControlSettingsResolver<UIDirectoryAttribute, DirectoryControlSettings>
    {
        protected override DirectoryControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIDirectoryAttribute attribute)
        {
            return CreateSettings();
        }
    }
}
