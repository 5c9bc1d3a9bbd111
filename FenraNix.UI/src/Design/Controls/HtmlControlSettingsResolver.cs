/*
 * Resolves HTML controls onto the shared WebControlSettings. When a UIHtmlAttribute is present,
 * the source type is set to Auto and navigation is turned off; otherwise the created settings are
 * returned unchanged.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class HtmlControlSettingsResolver : ControlSettingsResolver<UIHtmlAttribute, WebControlSettings>
    {
        protected override WebControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIHtmlAttribute attribute)
        {
            var settings = CreateSettings();
            if ((object)attribute != null)
            {
                settings.SourceType = UIWebSourceType.Auto;
                settings.AllowNavigation = false;
            }

            return settings;
        }
    }
}
