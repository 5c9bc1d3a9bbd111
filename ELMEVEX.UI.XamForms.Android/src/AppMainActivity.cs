/*
 * Hosts a Xamarin.Forms app on Android: OnCreate registers the activity as the platform context,
 * initializes the popup plugin, loads the application a subclass supplies, then applies the
 * current theme and system bar colors. Configuration changes only refresh the bar colors.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Rg.Plugins.Popup;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.XamForms.Android.Themes;
using ELMEVEX.UI.XamForms.App;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android
{
  public abstract class AppMainActivity : FormsAppCompatActivity
  {

    protected abstract XamApplication CreateApplication();

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      XamFormsAndroidPlatform.MainActivityContext = this;

      Popup.Init(this, bundle);

      var app = CreateApplication();
      LoadApplication(app);

      // Runs after LoadApplication. A null current theme is skipped, but the bar colors are still
      // refreshed.
      UIPlatform.Current.ThemeManager.CurrentTheme?.Apply();
      if (UIPlatform.Current.ThemeManager is XamAndroidThemeManager themeMgr)
        themeMgr.RefreshSystemBarColor();
    }

    public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
    {
      base.OnConfigurationChanged(newConfig);
      if (UIPlatform.Current.ThemeManager is XamAndroidThemeManager themeMgr)
        themeMgr.RefreshSystemBarColor();
    }

    public override void OnBackPressed()
    {
      // The popup plugin gets the back press first and falls back to the default back behavior.
      Popup.SendBackPressed(base.OnBackPressed);
    }
  }
}
