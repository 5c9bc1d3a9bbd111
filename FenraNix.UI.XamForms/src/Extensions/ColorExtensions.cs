/*
 * Darkens or lightens a colour by scaling its red, green and blue channels by one factor while
 * keeping alpha.
 */
using System;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Extensions
{
    public static class ColorExtensions
    {
        public static Color Darker(this Color color)
        {
            return ChangeLightness(color, 0.95f);
        }
        public static Color Lighter(this Color color)
        {
            return ChangeLightness(color, 1.05f);
        }

        public static Color ChangeLightness(this Color color, float coef)
        {
            // Each channel is scaled to 0..255, multiplied, clamped and truncated; for example,
            // 0.5 lightened gives 127.5 × 1.05 = 133.875, which is stored as 133.
            var c = Color.FromRgba(
                    (byte) Math.Max(0, Math.Min(color.R*255*coef, 255)),
                    (byte) Math.Max(0, Math.Min(color.G*255*coef, 255)),
                    (byte) Math.Max(0, Math.Min(color.B*255*coef, 255)),
                (byte) Math.Max(0, Math.Min(color.A*255, 255)));
            return c;
        }
    }
}
