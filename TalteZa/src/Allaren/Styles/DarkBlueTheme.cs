using ELMEVEX.UI;
using FenraNix.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The dark theme in the Material Blue palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class DarkBlueTheme : XamMaterialDarkTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x19, 0x76, 0xD2);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0x21, 0x96, 0xF3);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0, 0, 0);

        public DarkBlueTheme() : base("DarkBlue")
        {
        }
    }
}
