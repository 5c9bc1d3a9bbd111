/*
 * The main Android activity that hosts the Forms app. It relays platform callbacks (activity
 * results, permission results, location updates, key presses, pause and resume) as events to
 * services that reach it through its interfaces or through Current. It keeps a Bluetooth discovery
 * receiver registered only while it is in the foreground. It holds a Zebra scanner manager while
 * the EMDK is open and forwards character keys to that manager.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using System;
using Android.Content.PM;
using TalteZa.XamAndroid.Device;
using TalteZa.Android.Device;
using Android.Views;
using TalteZa.XamAndroid.Device.Scanner;
using TalteZa.XamAndroid.Helpers;
using Android.Runtime;
using Android.Content;
using Java.Lang;
using Symbol.XamarinEMDK;
using Symbol.XamarinEMDK.Barcode;
using ELMEVEX.App.Mobile;
using ELMEVEX.UI.XamForms;
using ELMEVEX.UI.XamForms.App;
using ELMEVEX.UI.XamForms.Android;
using TalteZa.Android.Device.Models;
using TalteZa.UI.Lists;
using Android.Gms.Common.Apis;
using Android.Gms.Common;

namespace TalteZa.Android.Activities
{
    /// <summary>
    /// SingleTask keeps one instance of the activity, and listing orientation and screen size
    /// changes means rotating the device does not recreate it.
    /// </summary>
    [Activity(Theme = "@style/VendoTheme", Label = "TalteZa", Icon = "@drawable/icon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : AppMainActivity, IResultActivity, IPermissionResultActivity, ILocationActivity, global::Android.Locations.ILocationListener,
        GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, global::Android.Gms.Location.ILocationListener, IGoogleLocationActivity
    {
        /// <summary>
        /// Receives ACTION_FOUND broadcasts, sent when Bluetooth discovery finds a device. It is
        /// registered in OnCreate and OnResume and unregistered in OnPause.
        /// </summary>
        private BluetoothDeviceReceiver m_bluetoothReceiver;
        /// <summary>
        /// Tracks whether the receiver is registered, so OnResume does not register it twice.
        /// </summary>
        private bool m_receiverRegistered;

        /// <summary>
        /// Lets code outside the activity reach the running instance. It is set in OnCreate and
        /// cleared in OnDestroy, so it is null once the activity has been destroyed.
        /// </summary>
        public static MainActivity Current { get; private set; }
        /// <summary>
        /// Null until the EMDK reports it is open, and null again after OnClosed.
        /// </summary>
        public ScannerManagerBase ScannerManager { get; private set; }

        public event EventHandler<AndroidKeyEventArgs> KeyDown;
        public event EventHandler<ActivityResultEventArgs> ActivityResult;
        public event EventHandler<PermissionsResultEventArgs> RequestPermissionResult;
        public event EventHandler<LocationEventArgs> LocationChanged;
        public event EventHandler<LocationProviderEventArgs> ProviderDisabled;
        public event EventHandler<LocationProviderEventArgs> ProviderEnabled;
        public event EventHandler<LocationStatusEventArgs> StatusChanged;
        public event EventHandler Pause;
        public event EventHandler Resume;

        protected override XamApplication CreateApplication()
        {
            var result = new VendoXamAndroidApp();
            // Registers the app as the main window before it is returned to the base activity.
            AppContext.Initializer.SetMainWindow(result);

            return result;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Current is set before base.OnCreate, so anything the base creation reaches through
            // Current already finds this activity.
            MainActivity.Current = this;

            base.OnCreate(savedInstanceState);

            // Keeps the screen on for as long as this window is shown.
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

            m_bluetoothReceiver = new BluetoothDeviceReceiver();
            RegisterReceiver(m_bluetoothReceiver, new IntentFilter(global::Android.Bluetooth.BluetoothDevice.ActionFound));
            m_receiverRegistered = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            Current = null;

            TalteZa.Data.DbDictionaries.ClearCache();
            ListLookupManager.ClearCache();
            Lite.Data.Settings.SettingsManager.Clear();
            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();
            this.Resume?.Invoke(this, new EventArgs());

            // OnCreate has already registered the receiver and set the flag, so the first resume
            // after creation skips registration. After OnPause has unregistered it, the receiver
            // is registered again here.
            if (!m_receiverRegistered)
                RegisterReceiver(m_bluetoothReceiver, new IntentFilter(global::Android.Bluetooth.BluetoothDevice.ActionFound));
            m_receiverRegistered = true;
        }

        protected override void OnPause()
        {
            base.OnPause();

            this.Pause?.Invoke(this, new EventArgs());

            // The receiver is unregistered on every pause. This matches the re-registration in
            // OnResume.
            UnregisterReceiver(m_bluetoothReceiver);
            m_receiverRegistered = false;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            ActivityResult?.Invoke(this, new ActivityResultEventArgs() { RequestId = requestCode, ResultCode = resultCode, Data = data });
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            RequestPermissionResult?.Invoke(this, new PermissionsResultEventArgs() { RequestId = requestCode, Permissions = permissions, GrantResults = grantResults });

            // The result also goes to ZXing's handler, which may be waiting on a camera permission
            // it requested itself.
            ZXing.Net.Mobile.Forms.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Exposes the base RequestPermissions through the interface, so services can ask for
        /// permissions and then listen to RequestPermissionResult.
        /// </summary>
        void IPermissionResultActivity.RequestPermissions(string[] permissions, int requestCode)
        {
            base.RequestPermissions(permissions, requestCode);
        }

        public void OnLocationChanged(global::Android.Locations.Location location)
        {
            LocationChanged?.Invoke(this, new LocationEventArgs() { Location = location });
        }

        void global::Android.Locations.ILocationListener.OnProviderDisabled(string provider)
        {
            ProviderDisabled?.Invoke(this, new LocationProviderEventArgs() { Provider = provider });
        }

        void global::Android.Locations.ILocationListener.OnProviderEnabled(string provider)
        {
            ProviderEnabled?.Invoke(this, new LocationProviderEventArgs() { Provider = provider });
        }

        void global::Android.Locations.ILocationListener.OnStatusChanged(string provider, [GeneratedEnum] global::Android.Locations.Availability status, Bundle extras)
        {
            StatusChanged?.Invoke(this, new LocationStatusEventArgs() { Provider = provider, Status = status, Extras = extras });
        }

        public void OnConnected(Bundle connectionHint)
        {
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
        }

        public void OnOpened(EMDKManager emdkManagerInstance)
        {
            // Each time the EMDK opens, a new Zebra manager is created from it, replacing the
            // previous one.
            this.ScannerManager = new ZebraScannerManager(emdkManagerInstance);
        }

        public void OnClosed()
        {
            try
            {
                if (this.ScannerManager != null)
                    this.ScannerManager.Dispose();
            }
            finally
            {
                // The finally block clears the manager even if Dispose throws, so a disposed
                // manager is never kept.
                this.ScannerManager = null;
            }
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Modifier keys and Tab carry no character, so they are not sent to the scanner
            // manager.
            if (keyCode != Keycode.CtrlLeft &&
                keyCode != Keycode.CtrlRight &&
                keyCode != Keycode.AltLeft &&
                keyCode != Keycode.AltRight &&
                keyCode != Keycode.Tab &&
                keyCode != Keycode.ShiftLeft &&
                keyCode != Keycode.ShiftRight)
            {
                var characterKey = AndroidKeyCodeHelper.ResolveKeyCode(e);

                if (!string.IsNullOrEmpty(characterKey))
                {
                    if (this.ScannerManager != null)
                    {
                        this.ScannerManager.SendKey(characterKey);
                    }
                }
            }

            // KeyDown is raised for every key, modifiers included, and the base handler still
            // processes the key.
            KeyDown?.Invoke(this, new AndroidKeyEventArgs() { KeyEvent = e, KeyCode = keyCode });

            return base.OnKeyDown(keyCode, e);
        }
    }
}
