/*
 * Copies the buttons attribute's view type, item member names and layout numbers into new buttons
 * settings.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ButtonsControlSettingsResolver : ControlSettingsResolver<UIButtonsAttribute, ButtonsControlSettings>
    {
        protected override ButtonsControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIButtonsAttribute attribute)
        {
            // The attribute is read with no null check, so this resolver expects a non-null
            // attribute.
            var settings = CreateSettings();
            settings.ViewType = attribute.ViewType;
            settings.LinkMember = attribute.LinkMember;
            settings.IconMember = attribute.IconMember;
            settings.CaptionMember = attribute.CaptionMember;
            settings.ColorMember = attribute.ColorMember;

            settings.GridColumns = attribute.Columns;
            settings.ButtonWidth = attribute.ButtonWidth;
            settings.ButtonHeight = attribute.ButtonHeight;

            // Each optional value is kept only when its Has flag is set and becomes null
            // otherwise. For example, HasAlignment false gives null even if Alignment holds a
            // value.
            settings.Alignment = attribute.HasAlignment ? attribute.Alignment : (UIAlignment?)null;
            settings.IconsOnTop = attribute.HasIconsOnTop ? attribute.IconsOnTop : (bool?)null;
            settings.NoMargins = attribute.HasNoMargins ? attribute.NoMargins : (bool?)null;
            return settings;
        }
    }
}
