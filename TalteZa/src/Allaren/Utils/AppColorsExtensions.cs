/*
 * Converts framework UIColor values to System.Drawing colors, first resolving non-constant colors
 * through the current platform style manager.
 */
namespace Allaren.Utils
{
    using System.Drawing;

    using FenraNix.UI;


    public static class AppColorsExtensions
    {
        public static Color ToColor(this UIColor color)
        {
            // A default UIColor maps to an empty Color.
            if (color.IsDefault)
                return default;

            if (!color.IsConstant)
                color = UIPlatform.Current.StyleManager.ResolveColor(color);

            return Color.FromArgb(color.ToArgb());
        }
    }
}
