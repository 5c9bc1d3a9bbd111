using ELMEVEX.UI;
using FenraNix.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The dark theme in the Material Blue Grey palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class DarkBlueGreyTheme : XamMaterialDarkTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x45, 0x5A, 0x64);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0x60, 0x7D, 0x8B);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0, 0, 0);

        public DarkBlueGreyTheme() : base("DarkBlueGrey")
        {
        }
    }
}
