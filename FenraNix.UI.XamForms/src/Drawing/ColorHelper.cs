/*
 * Shifts a color's brightness by a fraction in each RGB channel and keeps alpha. A negative shift
 * scales the channels toward black; a positive one moves them toward white.
 */
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Drawing
{
    static class ColorHelper
    {
        public static Color ChangeBrightness(this Color color, double shiftPercent)
        {
            var red = color.R;
            var green = color.G;
            var blue = color.B;

            if (shiftPercent < 0)
            {
                // For example, a shift of -0.25 becomes a factor of 0.75, so red 0.8 turns into
                // 0.6.
                shiftPercent = 1 + shiftPercent;

                red *= shiftPercent;
                green *= shiftPercent;
                blue *= shiftPercent;
            }
            else
            {
                // Each channel closes the given fraction of its gap to 1: red 0.4 with shift 0.5
                // gives 0.4 + 0.6 × 0.5 = 0.7.
                red = ((1 - red) * shiftPercent) + red;
                green = ((1 - green) * shiftPercent) + green;
                blue = ((1 - blue) * shiftPercent) + blue;
            }

            return Color.FromRgba(red, green, blue, color.A);
        }
    }
}
