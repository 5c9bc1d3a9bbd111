using ELMEVEX.UI;
using FenraNix.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The dark theme in the Material Grey palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class DarkGreyTheme : XamMaterialDarkTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x61, 0x61, 0x61);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0x9E, 0x9E, 0x9E);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0, 0, 0);

        public DarkGreyTheme() : base("DarkGrey")
        {
        }
    }
}
