using ELMEVEX.UI;
using FenraNix.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The dark theme in the Material Indigo palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class DarkIndigoTheme : XamMaterialDarkTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x30, 0x3F, 0x9F);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0x3F, 0x51, 0xB5);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0, 0, 0);

        public DarkIndigoTheme() : base("DarkIndigo")
        {
        }
    }
}
