/*
 * Supplies the Android side of the app platform: it reports the platform type and device name,
 * starts or brings forward MainActivity through intents, and hands out the barcode and shortcut
 * services held by the current MainActivity. Initialize builds the one instance through the
 * private constructor and passes it to the base Initialize, whose hooks set up ZXing, the Android
 * database, and the notification icon and permission providers.
 */
using System;
using Android.Content;
using Plugin.DeviceInfo;
using Allaren.Device.Helpers;
using Allaren.Helpers;
using TalteZa.Android.Activities;
using TalteZa.Android.Data.DB;
using TalteZa.Android.Helpers;
using TalteZa.XamForms;
using Allaren.Modules.Profiles.Logic;
using Allaren.Logic;
using Vendo.Services;
using Android.Net;
using ZXing.Net.Mobile.Forms.Android;

namespace TalteZa.Android
{
    sealed class VendoAndroidAppPlatform : VendoXamAppPlatform
    {
        public override VendoAppPlatformTypes PlatformType => VendoAppPlatformTypes.Android;
        /// <summary>
        /// Lower-cased, so a manufacturer reported as "Samsung" yields "samsung".
        /// </summary>
        public override string DeviceName => CrossDeviceInfo.Current.Manufacturer.ToLower();

        /// <summary>
        /// Private, so instances come only from Initialize.
        /// </summary>
        private VendoAndroidAppPlatform()
        {

        }

        public override void RestoreAppFromBackground()
        {
            var activity = MainActivity.Current;
            var launchIntent = new Intent(activity, typeof(MainActivity));
            launchIntent.AddFlags(ActivityFlags.FromBackground);
            activity.StartActivity(launchIntent);
        }

        public override void LaunchApplication(params Tuple<string, string>[] extras)
        {
            LaunchApplication(Xamarin.Forms.Forms.Context, extras);
        }

        public static void LaunchApplication(Context context, params Tuple<string, string>[] extras)
        {
            var launchIntent = new Intent(context, typeof(MainActivity));
            // SingleTop reuses a MainActivity already at the top of the stack, and NewTask lets a
            // non-Activity context start it.
            launchIntent.AddFlags(ActivityFlags.SingleTop);
            launchIntent.AddFlags(ActivityFlags.NewTask);
            launchIntent.AddFlags(ActivityFlags.ResetTaskIfNeeded);

            if (extras != null)
            {
                foreach (var tuple in extras)
                {
                    // Null tuples are skipped, and a null extras array launches with no extras.
                    if (tuple != null)
                        launchIntent.PutExtra(tuple.Item1, tuple.Item2);
                }
            }
            context.StartActivity(launchIntent);
        }

        public static void Initialize()
        {
            Initialize(new VendoAndroidAppPlatform());
        }

        protected override void OnInitializeFrameworks()
        {
            Platform.Init();
        }

        protected override void OnInitializeDatabase()
        {
            VendoXamAndroidDatabase.InitializeDatabase();
            // The Android database is set up before the base database step runs.
            base.OnInitializeDatabase();
        }

        protected override void OnInitializeProviders()
        {
            NotificationsHelper.DefaultSmallIconProvider = () =>
            {
                try
                {
                    // A null profile or any exception while reading it gives a null icon rather
                    // than an error.
                    return ProfileManager.Instance.Profile?.CompanyIcon;
                }
                catch
                {
                    return null;
                }
            };
            PermissionsHelper.Current = new AndroidPermissionsHelper();
        }

        protected override void OnInitializePlatform()
        {
        }

        public override IBarcodeScanService GetBarcodeScannerService()
        {
            // Needs MainActivity.Current to be set, because the service lives on the activity.
            return MainActivity.Current.BarcodeScanningService;
        }

        public override IShortcutService GetShortcutService()
        {
            return MainActivity.Current.ShortcutReadingService;
        }

        public override void OpenAppStore()
        {
            var appPackageName = MainActivity.Current.PackageName;
            // The market scheme opens the store listing for this app's package name.
            MainActivity.Current.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + appPackageName)));
        }

        public override void CloseApplication()
        {
            // Ends the process at once instead of finishing activities.
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
        }
    }
}
