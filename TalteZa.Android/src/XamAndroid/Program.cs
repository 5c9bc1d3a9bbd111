/*
 * Sets pl-PL as the default culture and UI culture for threads, prepares the app framework without
 * Xamarin.Forms, then awaits VendoApp.MainAsync.
 */
using System.Globalization;
using FenraNix.UI.XamForms;
using ELMEVEX.UI.XamForms.Android;
using Allaren;
using TalteZa.Android;
using Allaren.UI;
using Xamarin.Forms;

namespace TalteZa.XamAndroid
{
	static class Program
	{
		public static async void Main()
		{
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pl-PL");
			CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("pl-PL");

			InitAppFramework(false);
			await VendoApp.MainAsync();
		}

		public static void InitAppFramework(bool withUI, global::Android.Content.Context context = null, global::Android.OS.Bundle bundle = null)
		{
			// Returns at once when the app context is already initialized, so a second call does
			// no platform setup at all.
			if (VendoAppContext.IsAppInitialized) return;

			if (withUI && !Forms.IsInitialized)
			{
				Forms.Init(context, bundle);
				XamFormsAndroidPlatform.Initialize((global::Android.App.Activity)null);
				AwesomeIconsExtensions.SetAwesomeIcons(XamFormsPlatform.Instance.Icons);
			}
			VendoAndroidAppPlatform.Initialize();
		}
	}
}
