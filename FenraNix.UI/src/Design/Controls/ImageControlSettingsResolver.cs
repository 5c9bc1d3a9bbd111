/*
 * Resolves image control settings from a UIImageAttribute; with no attribute, the created settings
 * and their default empty link are returned as is.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class ImageControlSettingsResolver : ControlSettingsResolver<UIImageAttribute, ImageControlSettings>
    {
        protected override ImageControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIImageAttribute attribute)
        {
            var settings = CreateSettings();
            if ((object)attribute != null)
            {
                // Zero or negative sizes leave Width and Height null instead of being stored.
                if (attribute.Width > 0) settings.Width = attribute.Width;
                if (attribute.Height > 0) settings.Height = attribute.Height;
                // The link from GetElementLink replaces the default instance and may be null,
                // which HasLink treats as no link.
                settings.Link = resolver.GetElementLink(descriptor, true, false);
            }

            return settings;
        }
    }
}
