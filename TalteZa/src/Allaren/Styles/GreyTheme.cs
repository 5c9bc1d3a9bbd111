using ELMEVEX.UI;
using ELMEVEX.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The light theme in the Material Grey palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class GreyTheme : XamMaterialTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x9E, 0x9E, 0x9E);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0xF5, 0xF5, 0xF5);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x61, 0x61, 0x61);
        protected override StyleColor LinkColor => StyleColor.FromRgb(0x61, 0x61, 0x61);

        public GreyTheme() : base("Grey")
        {
        }
    }
}
