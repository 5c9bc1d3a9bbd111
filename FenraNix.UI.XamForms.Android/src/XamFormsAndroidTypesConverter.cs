/*
 * Extension helpers that convert framework drawing types into Android types.
 */
using Java.Util;
using FenraNix.UI;
using FenraNix.UI.Drawing;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android
{
    public static class XamFormsAndroidTypesConverter
    {
        #region Methods

        /// <summary>
        /// Default colors map to default(Color). Non-constant colors are resolved by the platform
        /// style manager before their ARGB value is read.
        /// </summary>
        public static global::Android.Graphics.Color ToAndroidColor(this UIColor color)
        {
            if (color.IsDefault)
                return default;

            if (!color.IsConstant)
                color = ((UIPlatform)XamFormsPlatform.Instance).StyleManager.ResolveColor(color);

            return new global::Android.Graphics.Color(color.ToArgb());
        }
        public static global::Android.Graphics.Drawables.Drawable ToAndroidImage(object image, UIIconSize size, Color defaultColor)
        {
            var img = XamFormsTypesConverter.ToImage(image, size, defaultColor);

            return null;
        }

        #endregion
    }
}
