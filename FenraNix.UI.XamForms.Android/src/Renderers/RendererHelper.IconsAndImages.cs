/*
 * Shared static helpers for the Android renderers. They convert between pixels and
 * density-independent units using a screen density that is read once and cached. They also give
 * native text views a fixed typeface, size and padding, and build text color selectors and
 * background tints from the element's TextColor and the style manager's secondary color. The
 * remaining helpers hide the soft keyboard and turn icon or image values into Android drawables.
 * Renderers call Adjust when they create the native control and UpdateColors when the element
 * changes or its TextColor changes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Opengl;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FenraNix.UI.Annotations;
using FenraNix.UI.Drawing;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Path = System.IO.Path;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	internal static class RendererHelper
    {
        /// <summary>
        /// Reads the display density from the application context on first use and then returns the
        /// cached value; a stored zero means it has not been read yet.
        /// </summary>
        private static float Density
        {
            get
            {
                if (s_density > 0)
                    return s_density;

                var density = global::Android.App.Application.Context.Resources.DisplayMetrics.Density;
                s_density = density;
                return density;
            }
        }

        public static int ConvertPixelsToDp(float pixels)
        {
            // Adding 0.5 and truncating rounds to the nearest whole unit for positive values: 33
            // px at density 2.0 gives 16.5 + 0.5 = 17 dp.
            int dp = (int)(pixels / Density + 0.5f);
            return dp;
        }
        public static int ConvertDpToPixels(float dp)
        {
            // Negative values truncate toward zero instead, so -8 dp at density 2.0 gives -16 +
            // 0.5 = -15.5, which becomes -15 px.
            int pixels = (int)(dp * Density + 0.5f);
            return pixels;
        }

        private static void SetPaddingDp(this global::Android.Views.View view, float left, float top, float right, float bottom)
        {
            view.SetPadding(ConvertDpToPixels(left), ConvertDpToPixels(top), ConvertDpToPixels(right), ConvertDpToPixels(bottom));
        }

        private const int ANDROID_ACTIONBAR_ICON_SIZE_DP = 24;

        /// <summary>
        /// Text size 16 and a 16 dp bottom padding are applied to every editor text box created
        /// through the renderers.
        /// </summary>
        public static void Adjust(TextView view)
        {
            view.Typeface = Typeface.Default;
            view.TextSize = 16;

            view.SetPaddingDp(4, 4, 4, 16);
        }
        public static void AdjustSearchBox(SearchView view)
        {
            // The negative left padding pulls the search content left. It is converted through the
            // same rounding, so at density 2.0 it becomes -15 px.
            view.SetPaddingDp(-8, 0, 4, 4);
        }
        public static void AdjustLabel(TextView view, Label element)
        {
            view.Typeface = Typeface.Default;

            // Only a FontSize of exactly -1 gets the fixed size 12; any other value keeps whatever
            // the base renderer set.
            if (element.FontSize == -1)
                view.TextSize = 12;

            // A FontSize of -1 is not greater than 12, so it takes the 4 dp left padding.
            view.SetPaddingDp(element.FontSize > 12 ? 3 : 4, 10, 4, 0);
        }
        public static void UpdateColors(TextView view, Xamarin.Forms.View element)
        {
            Xamarin.Forms.Color textColor;
            // Only these five element types carry a TextColor here; any other element returns with
            // the view unchanged.
            if (element is Entry v1)
                textColor = v1.TextColor;
            else if (element is Editor v2)
                textColor = v2.TextColor;
            else if (element is Xamarin.Forms.DatePicker v3)
                textColor = v3.TextColor;
            else if (element is Xamarin.Forms.TimePicker v4)
                textColor = v4.TextColor;
            else if (element is Picker v5)
                textColor = v5.TextColor;
            else
                return;

            var color = textColor.ToAndroid();
            // The first state's color is taken from the view's current color list, and the element
            // color is used only as the fallback. The array that follows must have one color per
            // entry in States, because ColorStateList pairs them by index.
            var defaultTextColor = view.TextColors.GetColorForState(ColorExtensions.States[0], color);
            var textColorSelector = new ColorStateList(ColorExtensions.States, new[]
            {
                defaultTextColor,
                XamFormsAndroidTypesConverter.ToAndroidColor(UIStyleManager.SecondaryTextColor).ToArgb(),
            });

            view.SetTextColor(textColorSelector);

            // Light text, with luminosity above 0.5, also tints the field background with the
            // secondary color. Lollipop and later use a tint list; older versions apply a SrcAtop
            // color filter to the background drawable.
            if (textColor.Luminosity > 0.5)
            {
                color = XamFormsAndroidTypesConverter.ToAndroidColor(UIStyleManager.SecondaryTextColor);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    view.BackgroundTintList = ColorStateList.ValueOf(color);
                else
                    view.Background.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
            }
        }

        public static bool HideKeyboard(global::Android.Views.View view)
        {
            var imm = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            // Returns whether the input method manager reports that it hid the keyboard.
            return imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static Drawable GetIcon(Context context, object image, FileImageSource defaultImage, Xamarin.Forms.Color defaultColor, int size)
        {
            // A null image falls back to the default image, which is loaded as a drawable by its
            // file name.
            if (image == null)
                return ResourceManager.GetDrawable(context, (string)defaultImage);

            // The size is reinterpreted as a UIIconSize. A file result is loaded as a resource
            // drawable, and anything else is rendered by the converter using the default color.
            var converted = XamFormsTypesConverter.ToImage(image, (UIIconSize)size);
            if (converted is FileImageSource v3)
                return ResourceManager.GetDrawable(context, (string)v3);

            return XamFormsAndroidTypesConverter.ToAndroidImage(converted, (UIIconSize)size, defaultColor);
        }

        public static async Task<Drawable> GetImage(Context context, object image)
        {
            // Resource and stream wrappers and plain strings are first turned into Xamarin
            // ImageSource values, so that the handler choice below sees one of the three supported
            // source types.
            if (image is FenraNix.UI.UIResourceImage resourceImage)
                image = ImageSource.FromResource(resourceImage.ResourceName, resourceImage.ResourceType);
            if (image is FenraNix.UI.UIStreamImage streamImage)
                image = ImageSource.FromStream(streamImage.StreamProvider);

            if (image is string s)
                image = (FileImageSource)s;

            IImageSourceHandler handler = null;
            if (image is UriImageSource)
                handler = new ImageLoaderSourceHandler();
            else if (image is FileImageSource)
                handler = new FileImageSourceHandler();
            else if (image is StreamImageSource)
                handler = new StreamImagesourceHandler();


            // Any other image type gets no handler, and the method returns null.
            if (handler != null)
            {
                var bitmap = await handler.LoadImageAsync((ImageSource)image, context);
                var drawable = new BitmapDrawable(bitmap);
                // The bitmap is wrapped in a drawable that fills vertically.
                drawable.Gravity = GravityFlags.FillVertical;
                return drawable;
            }

            return null;
        }

        private static float s_density;
    }
}
