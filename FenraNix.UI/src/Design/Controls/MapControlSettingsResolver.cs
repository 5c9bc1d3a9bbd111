/*
 * Resolves map control settings, copying ShowUserLocation from a UIMapAttribute when one is
 * present; otherwise the flag keeps the value CreateSettings gave it.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class MapControlSettingsResolver : ControlSettingsResolver<UIMapAttribute, MapControlSettings>
    {
        protected override MapControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIMapAttribute attribute)
        {
            var settings = CreateSettings();
            if ((object)attribute != null)
                settings.ShowUserLocation = attribute.ShowUserLocation;
            return settings;
        }
    }
}
