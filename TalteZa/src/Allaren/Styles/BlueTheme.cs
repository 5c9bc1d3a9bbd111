using ELMEVEX.UI;
using ELMEVEX.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The light theme in the Material Blue palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class BlueTheme : XamMaterialTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x21, 0x96, 0xF3);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0xBB, 0xDE, 0xFB);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x19, 0x76, 0xD2);
        protected override StyleColor LinkColor => StyleColor.FromRgb(0x19, 0x76, 0xD2);

        public BlueTheme() : base("Blue")
        {
        }
    }
}
