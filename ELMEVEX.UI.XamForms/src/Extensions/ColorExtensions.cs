/*
 * Darkens or lightens a colour by scaling its red, green and blue channels by a factor, while
 * alpha is kept.
 */
using System;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Extensions
{
    public static class ColorExtensions
    {
        public static Color Darker(this Color color) => ChangeLightness(color, 0.95f);
        public static Color Lighter(this Color color) => ChangeLightness(color, 1.05f);
        public static Color ChangeLightness(this Color color, float coef)
        {
            // Channels run from 0 to 1 and are scaled to 0..255, clamped and truncated: R 0.5
            // darkened gives 0.5*255*0.95 = 121.125, so 121, and R 1.0 lightened gives 267.75,
            // which is clamped to 255.
            var result = Color.FromRgba(
                    (byte)(Math.Max(0, Math.Min(color.R * 255d * coef, 255))),
                    (byte)(Math.Max(0, Math.Min(color.G * 255d * coef, 255))),
                    (byte)(Math.Max(0, Math.Min(color.B * 255d * coef, 255))),
                    (byte)(Math.Max(0, Math.Min(color.A * 255d, 255))));

            return result;
        }
    }
}
