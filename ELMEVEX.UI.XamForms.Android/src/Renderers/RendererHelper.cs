/*
 * Static helpers for Android renderers: they restyle native text views, rebuild a page's native
 * toolbar menu from its Xamarin.Forms toolbar items, and turn image descriptions into Android
 * drawables. Padding is given in dp and converted to pixels with a screen density that is read
 * once and then cached. To rebuild the toolbar, the menu is cleared, and then each visible item
 * gets a menu entry, an icon resolved through GetToolbarItemDrawable and GetIcon, and a
 * MenuClickListener that hands the item's Activate action to UIManager.Post.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ELMEVEX.UI.XamForms.Controls.Menu;
using FenraNix.UI.XamForms.Controls;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    static class RendererHelper
    {
        /// <summary>
        /// Toolbar icon size in dp, cast to IconSize when GetIcon converts the icon.
        /// </summary>
        private const int ANDROID_ACTIONBAR_ICON_SIZE_DP = 24;

        /// <summary>
        /// Stays zero until the Density property first reads the display metrics, and is reused
        /// after that.
        /// </summary>
        private static float _density;

        public static void Adjust(TextView view)
        {
            view.Typeface = Typeface.Default;
            view.TextSize = 16;
            // Sets 4dp on three sides and 16dp at the bottom; at density 2 that is 8, 8, 8 and 32
            // pixels.
            view.SetPaddingDp(4, 4, 4, 16);
        }
        public static void AdjustSearchBox(SearchView view)
        {
            // The negative left padding of 8dp pulls the search box content to the left.
            view.SetPaddingDp(-8, 0, 4, 4);
        }

        public static void AdjustLabel(TextView view, Label element)
        {
            view.Typeface = Typeface.Default;
            // A FontSize of -1 is treated as unset and only then becomes 12; any size set
            // explicitly is kept.
            if (element.FontSize == -1) view.TextSize = 12;
            // A FontSize of 14 gets 3dp of left padding, while 12 or an unset -1 gets 4dp.
            view.SetPaddingDp(element.FontSize > 12 ? 3 : 4, 10, 4, 0);
        }

        public static void UpdateColors(TextView view, Xamarin.Forms.View element)
        {
            Xamarin.Forms.Color color;
            // Only these five control types supply a TextColor; for any other element the method
            // returns without changing the view.
            if (element is Entry) color = ((Entry)element).TextColor;
            else if (element is Editor) color = ((Editor)element).TextColor;
            else if (element is Xamarin.Forms.DatePicker) color = ((Xamarin.Forms.DatePicker)element).TextColor;
            else if (element is Xamarin.Forms.TimePicker) color = ((Xamarin.Forms.TimePicker)element).TextColor;
            else if (element is Picker) color = ((Picker)element).TextColor;
            else return;

            var androidColor = color.ToAndroid();
            // The color the view already shows for the first state in ColorExtensions.States is
            // kept, with the new color as fallback, and the new color goes to the second state.
            var prevColor = view.TextColors.GetColorForState(ColorExtensions.States[0], androidColor);
            ColorStateList colors = new ColorStateList(ColorExtensions.States, new[] { prevColor, androidColor.ToArgb() });
            view.SetTextColor(colors);
            // For a light text color (luminosity above 0.5) the view background is tinted with the
            // secondary text color, using a tint list from Lollipop on and a color filter on older
            // versions.
            if (color.Luminosity > 0.5)
            {
                androidColor = UIStyleManager.SecondaryTextColor.ToAndroidColor();
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) view.BackgroundTintList = ColorStateList.ValueOf(androidColor);
                else view.Background.SetColorFilter(androidColor, PorterDuff.Mode.SrcAtop);
            }
        }

        public static bool HideKeyboard(global::Android.Views.View view)
        {
            var imm = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            // Returns the input method manager's result unchanged.
            return imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void UpdateToolbarItems(this Page page, global::Android.Views.View view)
        {
            var toolbar = view.FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            // Without a toolbar of this id nothing is changed; the menu is cleared before the
            // items are checked, so a null item list leaves it empty.
            if (toolbar == null) return;
            toolbar.Menu.Clear();

            var items = page.GetToolbarItems();
            if (items == null) return;

            foreach (var item in items)
            {
                // Only an IconToolbarItem whose IsVisible is false is skipped; a plain ToolbarItem
                // is always added.
                if (!((item as IconToolbarItem)?.IsVisible ?? true)) continue;
                var menuItem = toolbar.Menu.Add(item.Text);
                menuItem.SetOnMenuItemClickListener(new MenuClickListener(((IMenuItemController)item).Activate));
                var icon = GetToolbarItemDrawable(page, item, toolbar.Context);
                if (icon != null) menuItem.SetIcon(icon);
                // Secondary items keep the platform's default show-as-action setting.
                if (item.Order != ToolbarItemOrder.Secondary) menuItem.SetShowAsAction(ShowAsAction.Always);
            }
        }

        private static Drawable GetToolbarItemDrawable(Page page, ToolbarItem toolbarItem, Context context)
        {
            var navPage = page as NavigationPage;
            var faIcon = (toolbarItem as IconToolbarItem)?.Icon;
            var defaultIcon = toolbarItem.Icon;
            var iconColor = (toolbarItem as IconToolbarItem)?.IconColor ?? Xamarin.Forms.Color.Default;
            // The icon color comes from the item's IconColor, then from the navigation page's
            // BarTextColor, then from the style manager's text color, with each step used only
            // while the color is still Default.
            if (iconColor == Xamarin.Forms.Color.Default && navPage != null) iconColor = navPage.BarTextColor;
            if (iconColor == Xamarin.Forms.Color.Default) iconColor = XamFormsTypesConverter.ToColor(UIStyleManager.TextColor);
            return GetIcon(context, faIcon, defaultIcon, iconColor, ANDROID_ACTIONBAR_ICON_SIZE_DP);
        }

        public static Drawable GetIcon(Context context, object image, FileImageSource defaultImage, Xamarin.Forms.Color defaultColor, int size)
        {
            // Without a custom icon, the item's FileImageSource Icon is loaded as a resource.
            if (image == null) return ResourceManager.GetDrawable(context, defaultImage);
            var img = XamFormsTypesConverter.ToImage(image, (IconSize)size);
            // File sources are loaded as resources; any other converted image is rendered at the
            // requested size in defaultColor.
            if (img is FileImageSource) return ResourceManager.GetDrawable(context, (FileImageSource)img);
            return XamAndroidTypesConverter.ToAndroidImage(img, (IconSize)size, defaultColor);
        }

        public static async Task<Drawable> GetImage(Context context, object image)
        {
            // Custom wrappers and strings become Forms ImageSource types so that a matching
            // handler can be chosen; a string becomes a FileImageSource.
            if (image is ResourceImage) image = ImageSource.FromResource(((ResourceImage)image).ResourceName, ((ResourceImage)image).ResourceType);
            if (image is StreamImage) image = ImageSource.FromStream(((StreamImage)image).StreamProvider);
            if (image is string) image = (FileImageSource)(string)image;
            
            IImageSourceHandler handler = null;
            if (image is UriImageSource) handler = new ImageLoaderSourceHandler();
            else if (image is FileImageSource)  handler = new FileImageSourceHandler();
            else if (image is StreamImageSource) handler = new StreamImagesourceHandler();
            // For an unrecognized image type the method returns null without loading anything.
            if (handler != null)
            {
                var bitmap = await handler.LoadImageAsync((ImageSource)image, context);
                var drawable = new BitmapDrawable(bitmap);
                drawable.Gravity = GravityFlags.FillVertical;
                return drawable;
            }
            return null;
        }

        /// <summary>
        /// Density is read once from the application context and cached in _density.
        /// </summary>
        private static float Density => _density > 0 ? _density : _density = global::Android.App.Application.Context.Resources.DisplayMetrics.Density;

        /// <summary>
        /// Adding 0.5 before truncation rounds to the nearest value: 10px at density 1.5 gives 6.67
        /// + 0.5, which truncates to 7.
        /// </summary>
        public static int ConvertPixelsToDp(float pixels) => (int)(pixels / Density + 0.5f);
        /// <summary>
        /// 24dp at density 2.625 is 63, and 63.5 truncates to 63.
        /// </summary>
        public static int ConvertDpToPixels(float dp) => (int)(dp * Density + 0.5f);

        static void SetPaddingDp(this global::Android.Views.View view, float left, float top, float right, float bottom)
            => view.SetPadding(ConvertDpToPixels(left), ConvertDpToPixels(top), ConvertDpToPixels(right), ConvertDpToPixels(bottom));

        public class MenuClickListener : Java.Lang.Object, global::Android.Views.IMenuItemOnMenuItemClickListener
        {
            private readonly Action _callback;

            public MenuClickListener(Action callback)
            {
                this._callback = callback;
            }

            public bool OnMenuItemClick(IMenuItem item)
            {
                // Returning true marks the click as handled; the callback is run through
                // UIManager.Post instead of being called here.
                UIManager.Post(this, 1, _callback);
                return true;
            }
        }
    }
}
