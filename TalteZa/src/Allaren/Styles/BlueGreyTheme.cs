using ELMEVEX.UI;
using ELMEVEX.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The light theme in the Material Blue Grey palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class BlueGreyTheme : XamMaterialTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x60, 0x7D, 0x8B);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0xCF, 0xD8, 0xDC);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x45, 0x5A, 0x64);
        protected override StyleColor LinkColor => StyleColor.FromRgb(0x45, 0x5A, 0x64);

        public BlueGreyTheme() : base("BlueGrey")
        {
        }
    }
}
