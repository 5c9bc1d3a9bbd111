/*
 * Dark variant of the material theme: it overrides the palette and sets IsDark, which switches the
 * text keys of input controls and the activity indicator, while LinkColor comes from the light
 * theme.
 */
using ELMEVEX.App.Mobile.Extensions;

namespace ELMEVEX.UI.XamForms.Styles
{
    public class XamMaterialDarkTheme : XamMaterialTheme
    {
        protected override bool IsDark => true;

        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x21, 0x21, 0x21);

        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0x48, 0x48, 0x48);

        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x00, 0x00, 0x00);

        protected override StyleColor PrimaryTextColor => StyleColor.FromArgb(255, 255, 255, 255);

        /// <summary>
        /// Alpha 179 of 255 gives white at about 70% opacity; the divider below uses alpha 31,
        /// about 12%.
        /// </summary>
        protected override StyleColor SecondaryTextColor => StyleColor.FromArgb(179, 255, 255, 255);

        protected override StyleColor TextColor => StyleColor.FromRgb(255, 255, 255);

        protected override StyleColor AccentColor => StyleColor.FromRgb(255, 193, 7);

        protected override StyleColor DividerColor => StyleColor.FromArgb(31, 255, 255, 255);

        protected override StyleColor BackgroundColor => StyleColor.FromRgb(0x30, 0x30, 0x30);

        protected override StyleColor ModalBackgroundColor => StyleColor.FromRgb(0x42, 0x42, 0x42);

        public XamMaterialDarkTheme() : this("MaterialDark")
        {
        }

        /// <summary>
        /// Lets subclasses pass their own theme name; the public constructor uses "MaterialDark".
        /// </summary>
        protected XamMaterialDarkTheme(string name) : base(name)
        {
        }


    }
}
