using ELMEVEX.UI;
using ELMEVEX.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The light theme in the Material Indigo palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class IndigoTheme : XamMaterialTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x3F, 0x51, 0xB5);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0xC5, 0xCA, 0xE9);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x30, 0x3F, 0x9F);
        protected override StyleColor LinkColor => StyleColor.FromRgb(0x30, 0x3F, 0x9F);

        public IndigoTheme() : base("Indigo")
        {
        }
    }
}
