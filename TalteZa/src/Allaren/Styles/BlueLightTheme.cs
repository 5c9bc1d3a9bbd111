using ELMEVEX.UI;
using ELMEVEX.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The light theme in the Material Light Blue palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class BlueLightTheme : XamMaterialTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x03, 0xA9, 0xF4);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0xB3, 0xE5, 0xFC);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x02, 0x88, 0xD1);
        protected override StyleColor LinkColor => StyleColor.FromRgb(0x02, 0x88, 0xD1);

        public BlueLightTheme() : base("BlueLight")
        {
        }
    }
}
