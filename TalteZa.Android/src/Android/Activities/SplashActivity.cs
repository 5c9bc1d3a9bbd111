/*
 * Launcher activity that prepares the app and then opens MainActivity; it is not kept in the back
 * stack. OnCreate records itself in Current and hooks exception events. It also passes the
 * StartupLink and StartupProfile intent extras to the app initializer before the base startup
 * runs.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ELMEVEX.UI.XamForms.Android;
using ELMEVEX.UI.XamForms;
using ELMEVEX.App.Mobile;
using Android.Content;
using Android.Content.PM;

namespace TalteZa.Android.Activities
{
    [Activity(Theme = "@style/VendoTheme", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : StartupActivity
    {
        public static SplashActivity Current { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            SplashActivity.Current = this;
            VendoXamAndroidApp.InitializeExceptionsEvents();
            AppContext.Initializer.SetStartupArguments(Intent.GetStringExtra("StartupLink"), Intent.GetStringExtra("StartupProfile"));

            base.OnCreate(savedInstanceState);
        }

        protected override void OnInitializing()
        {
            VendoXamAndroidApp.InitializePlatform();
        }

        protected override void OnInitialized()
        {
            // The app is marked initialized before MainActivity starts.
            AppContext.IsAppInitialized = true;
            StartActivity(new Intent(global::Android.App.Application.Context, typeof(MainActivity)));
        }

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            SplashActivity.Current = this;

            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnDestroy()
        {
            // Clears Current so the destroyed activity is not held after it closes.
            SplashActivity.Current = null;

            base.OnDestroy();
        }
    }
}
