/*
 * Extension helpers that turn style colors into Android colors and image values into Android
 * drawables.
 */
using ELMEVEX.Drawing;
using ELMEVEX.UI.XamForms.Android.Framework;
using Xamarin.Forms.Platform.Android;
using D = ELMEVEX.UI.Design;
using A = Android;
using T = ELMEVEX.UI.StyleColor;

namespace ELMEVEX.UI.XamForms.Android
{
    public static class XamAndroidTypesConverter
    {
        public static A.Graphics.Color ToAndroidColor(this T color)
        {
            // A default color maps to the default Android Color struct, which is all-zero ARGB,
            // that is transparent.
            if (color.IsDefault)
                return default;

            // A non-constant color is first resolved through the style manager to its value in the
            // current theme.
            if (!color.IsConstant)
                color = UIPlatform.Current.StyleManager.ResolveColor(color);

            return new A.Graphics.Color(color.ToArgb());
        }

        public static A.Graphics.Drawables.Drawable ToAndroidImage(object image, IconSize size, Xamarin.Forms.Color defaultColor)
        {
            var i = XamFormsTypesConverter.ToImage(image, size);

            // Only results that are already Android drawables are returned; any other image gives
            // null.
            if ((object)i is A.Graphics.Drawables.Drawable drawable)
            {
                if (drawable is IconDrawable icon)
                {
                    // Icon color priority: the color carried by an IconWithColor, then
                    // defaultColor, then the theme TextColor.
                    var color = Xamarin.Forms.Color.Default;
                    if (image is IconWithColor c)
                        color = XamFormsTypesConverter.ToColor(c.Color);
                    if (color == Xamarin.Forms.Color.Default)
                        color = defaultColor;
                    if (color == Xamarin.Forms.Color.Default)
                        color = XamFormsTypesConverter.ToColor(UIStyleManager.TextColor);

                    icon.Color((int)color.ToAndroid());
                    // The IconSize value is applied directly as the size in dp, so size 24 means
                    // 24dp.
                    icon.SizeDp((int)size);
                }
                return drawable;
            }
            return default;
        }
    }
}
