using ELMEVEX.UI;
using FenraNix.UI.XamForms.Styles;

namespace Allaren.Styles
{
    /// <summary>
    /// The dark theme in the Material Light Blue palette (AllarenAppContext.RefreshTheme picks it by the app's mode).
    /// </summary>
    public class DarkBlueLightTheme : XamMaterialDarkTheme
    {
        protected override StyleColor PrimaryColor => StyleColor.FromRgb(0x02, 0x88, 0xD1);
        protected override StyleColor LightPrimaryColor => StyleColor.FromRgb(0x03, 0xA9, 0xF4);
        protected override StyleColor DarkPrimaryColor => StyleColor.FromRgb(0, 0, 0);

        public DarkBlueLightTheme() : base("DarkBlueLight")
        {
        }
    }
}
