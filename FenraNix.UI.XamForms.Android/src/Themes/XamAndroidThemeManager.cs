/*
 * Theme manager that keeps the Android status bar in the theme's dark primary color. It repaints
 * the bar before the base notification whenever the current theme changes.
 */
using Android.OS;
using ELMEVEX.UI.XamForms.Android.Activities;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Styles;

namespace ELMEVEX.UI.XamForms.Android.Themes
{
    class XamAndroidThemeManager : XamThemeManager
    {
        #region Methods

        protected override void OnCurrentThemeChanged()
        {
            this.RefreshSystemBarColor();
            base.OnCurrentThemeChanged();
        }

        internal void RefreshSystemBarColor()
        {
            // Only a StartupActivity main context has its window recolored, and SetStatusBarColor
            // needs Lollipop or later.
            if (!(XamFormsAndroidPlatform.MainActivityContext is StartupActivity activity))
                return;

            var color = UIStyleManager.DarkPrimaryColor.ToAndroidColor();
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                activity.Window.SetStatusBarColor(color);
        }

        #endregion
    }
}
