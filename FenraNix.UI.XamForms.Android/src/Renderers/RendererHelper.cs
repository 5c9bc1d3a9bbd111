/*
 * Shared Android helpers for the renderers: dp-to-pixel conversion in several overloads that all
 * end in one density formula, and theme text coloring. The coloring reads SecondaryTextColor from
 * the current theme transaction on each call, so it follows whatever theme is active at that
 * moment.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using FenraNix.UI;
using FenraNix.UI.Drawing;
using FenraNix.UI.Resources;
using FenraNix.UI.Resources.Android;
using FenraNix.UI.XamForms.Styles;
using FenraNix.UI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElementChangedEventArgs = Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Image>;
using Xamarin.Forms.Material.Android;
using ELMEVEX.UI.XamForms.Android.Themes;
using FenraNix.UI.XamForms.Controls.Editors;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public static class RendererHelper
    {
        #region Methods

        public static int ConvertDpToPixels(float density, int size) => ConvertDpToPixels(density, (float)size);
        /// <summary>
        /// Rounds to nearest by adding 0.5 before truncating: density 1.5 and size 15 give 22.5 +
        /// 0.5 = 23 pixels. For negative products truncation goes toward zero, so the rounding is
        /// not symmetric.
        /// </summary>
        public static int ConvertDpToPixels(float density, float size) => (int)(0.5f + (density * size));
        /// <summary>
        /// The density is read inside the delegate handed to MainThread.Invoke, and that delegate's
        /// return value becomes the result.
        /// </summary>
        public static int ConvertDpToPixels(this Context context, float size) => MainThread.Invoke(() =>
        {
            var density = context.Resources.DisplayMetrics.Density;
            return ConvertDpToPixels(density, size);
        });
        /// <summary>
        /// Uses the main activity as context, so XamFormsAndroidPlatform.MainActivityContext must
        /// already be set.
        /// </summary>
        public static int ConvertDpToPixels(float size) => ConvertDpToPixels(XamFormsAndroidPlatform.MainActivityContext, size);

        /// <summary>
        /// Returns the same view so calls can be chained.
        /// </summary>
        public static TextView Adjust(this TextView view)
        {
            var color = XamFormsPlatform.Instance.ThemeManager.CurrentTransaction.Get<XamAndroidThemeData>().SecondaryTextColor;
            view.SetTextColor(color.ToAndroidColor());
            return view;
        }
        /// <summary>
        /// The element argument is not read. Control must be a TextView, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static void UpdateColors(global::Android.Views.View control, Xamarin.Forms.View element)
        {
            var color = XamFormsPlatform.Instance.ThemeManager.CurrentTransaction.Get<XamAndroidThemeData>().SecondaryTextColor;
            ((TextView)control).SetTextColor(color.ToAndroidColor());
        }

        public static void AdjustLabel(global::Android.Views.View control, Xamarin.Forms.View element)
        {
        }

        #endregion
    }
}
