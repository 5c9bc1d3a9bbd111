/*
 * Android platform setup for the Xamarin.Forms UI layer. Initialize registers an instance with
 * XamFormsPlatform. OnInitialize then routes font icons to IconDrawable, sets the AppCompat
 * toolbar and tab layouts, and installs toast-based message and exception handlers. The factory
 * overrides supply the Android view generator and the theme manager that recolors the status bar.
 */
using A = Android;
using Xamarin.Forms.Platform.Android;
using ELMEVEX.Drawing;
using ELMEVEX.UI.XamForms.Android.Framework;
using ELMEVEX.UI.XamForms.Android.Themes;
using ELMEVEX.UI.XamForms.Android.Utils;
using ELMEVEX.UI.XamForms.Android.Design;
using ELMEVEX.UI.Design;

namespace ELMEVEX.UI.XamForms.Android
{
    public class XamFormsAndroidPlatform : XamFormsPlatform
    {
        /// <summary>
        /// XamAndroidThemeManager reads this to reach the main activity; until it is assigned,
        /// status bar recoloring does nothing.
        /// </summary>
        internal static A.Content.Context MainActivityContext { get; set; }

        //**************************************

        public override XamFormsPlatformType Type => XamFormsPlatformType.Android;

        public static void Initialize()
        {
            XamFormsPlatform.Initialize(new XamFormsAndroidPlatform());
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Font icons are rendered natively as IconDrawable bound to the application context,
            // not to an activity.
            FontIconItem.NativeImageProvide = x => new IconDrawable(A.App.Application.Context, x);
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabs;

            // Messages and exceptions get separate handler instances of the same toast class.
            UIManager.DefaultMessageHandler = new ToastMessageHandler();
            UIManager.DefaultExceptionHandler = new ToastMessageHandler();
        }

        protected override IUIViewGenerator CreateDefaultViewGenerator() => new XamAndroidViewGenerator(this);
        protected override UIThemeManager CreateThemeManager() => new XamAndroidThemeManager();

        protected internal override string GetDefaultAppTitle()
        {
            // The default app title is the Android package name.
            return A.App.Application.Context.PackageName;
        }
    }
}
