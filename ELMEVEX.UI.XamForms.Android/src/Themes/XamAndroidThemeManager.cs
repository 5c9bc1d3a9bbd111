/*
 * Theme manager that recolors the Android status bar with the theme's dark primary color. It does
 * this on every theme change, before the base class runs its own change handling.
 */
using ELMEVEX.UI.XamForms.Android.Framework;
using ELMEVEX.UI.XamForms.Styles;
using A = Android;

namespace ELMEVEX.UI.XamForms.Android.Themes
{
    class XamAndroidThemeManager : XamThemeManager
    {
        protected override void OnCurrentThemeChanged()
        {
            RefreshSystemBarColor();
            base.OnCurrentThemeChanged();
        }

        internal void RefreshSystemBarColor()
        {
            // Nothing happens until the main activity context is set and is an AppMainActivity.
            if (!(XamFormsAndroidPlatform.MainActivityContext is AppMainActivity mainActivity))
                return;

            var color = UIStyleManager.DarkPrimaryColor.ToAndroidColor();
            // SetStatusBarColor requires Lollipop (API 21), so older devices keep their existing
            // bar color.
            if (A.OS.Build.VERSION.SdkInt >= A.OS.BuildVersionCodes.Lollipop)
                mainActivity.Window.SetStatusBarColor(color);
        }
    }
}
