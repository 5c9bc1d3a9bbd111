/*
 * Supplies the dark variant of the Material theme: the base class reads these overridden colours
 * with IsDark set, and the public constructor names it MaterialDark.
 */
namespace FenraNix.UI.XamForms.Styles
{
    public class XamMaterialDarkTheme : XamMaterialTheme
    {
        protected override bool IsDark => true;
        protected override UIColor PrimaryColor => UIColor.FromRgb(33, 33, 33);
        protected override UIColor LightPrimaryColor => UIColor.FromRgb(72, 72, 72);
        protected override UIColor DarkPrimaryColor => UIColor.FromRgb(0, 0, 0);
        protected override UIColor PrimaryTextColor => UIColor.FromArgb(255, 255, 255, 255);
        /// <summary>
        /// An alpha of 179 out of 255 gives white at about 70% opacity, so secondary text is dimmer
        /// than primary text.
        /// </summary>
        protected override UIColor SecondaryTextColor => UIColor.FromArgb(179, 255, 255, 255);
        protected override UIColor TextColor => UIColor.FromRgb(255, 255, 255);
        protected override UIColor AccentColor => UIColor.FromRgb(255, 193, 7);
        protected override UIColor DividerColor => UIColor.FromArgb(31, 255, 255, 255);
        protected override UIColor BackgroundColor => UIColor.FromRgb(48, 48, 48);
        protected override UIColor ModalBackgroundColor => UIColor.FromRgb(66, 66, 66);

        public XamMaterialDarkTheme() : this("MaterialDark")
        {

        }
        /// <summary>
        /// Lets a subclass keep these colours under its own theme name.
        /// </summary>
        protected XamMaterialDarkTheme(string name) : base(name)
        {

        }
    }
}
