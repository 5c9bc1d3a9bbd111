/*
 * Registers the light material theme, then the dark one, with the theme manager when constructed.
 */
namespace ELMEVEX.UI.XamForms.Styles
{
    internal class XamThemeManager : UIThemeManager
    {
        public XamThemeManager()
        {
            RegisterTheme(new XamMaterialTheme());
            RegisterTheme(new XamMaterialDarkTheme());
        }

    }
}
