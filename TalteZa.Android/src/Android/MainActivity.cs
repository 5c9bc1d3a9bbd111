/*
 * Hosts the app as its launcher activity and bridges Android callbacks to .NET. Activity results,
 * permission answers, location updates, key presses, pause and resume are raised again as events,
 * which ResultService and AndroidOldPermissionsHelper subscribe to. OnCreate publishes the
 * instance as Current, hooks the unhandled-exception handlers and creates the scanner and shortcut
 * services. The Bluetooth discovery receiver is registered there and again in each OnResume after
 * OnPause removed it. On non-collector devices key-ups are buffered and reported as a barcode
 * after a quiet pause; on collector devices key-downs become shortcuts. OnDestroy clears caches
 * and ends the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Locations;
using Symbol.XamarinEMDK;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Device.Helpers;
using TalteZa.Android.Activities;
using TalteZa.Android.Device.Models;
using TalteZa.XamAndroid;
using TalteZa.XamAndroid.Device;
using TalteZa.XamAndroid.Device.Scanner;
using TalteZa.XamAndroid.Helpers;
using TalteZa.XamForms.Services;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms.Android;
using Xamarin.Forms;
using Vendo.Services;

namespace TalteZa.Android
{
    /// <summary>
    /// SingleTask keeps a single instance, and orientation or screen-size changes do not recreate
    /// the activity, so Current and the services survive rotation.
    /// </summary>
    [Activity(Theme = "@style/VendoSplashScreen", Label = "TalteZa", Icon = "@drawable/icon", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : ELMEVEX.UI.XamForms.Android.Activities.StartupActivity, IResultActivity, ILocationListener, ILocationActivity, IPermissionResultActivity, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, global::Android.Gms.Location.ILocationListener, IGoogleLocationActivity
    {

        public event EventHandler<AndroidKeyEventArgs> KeyDown;

        /// <summary>
        /// ResultService&lt;T&gt; handlers subscribe here and pick out their answer by RequestId.
        /// </summary>
        public event EventHandler<ActivityResultEventArgs> ActivityResult;

        /// <summary>
        /// AndroidOldPermissionsHelper waits on this event for its permission answers.
        /// </summary>
        public event EventHandler<PermissionsResultEventArgs> RequestPermissionResult;

        public event EventHandler<LocationEventArgs> LocationChanged;

        public event EventHandler<LocationProviderEventArgs> ProviderDisabled;

        public event EventHandler<LocationProviderEventArgs> ProviderEnabled;

        public event EventHandler<LocationStatusEventArgs> StatusChanged;

        public event EventHandler Pause;

        public event EventHandler Resume;
        TalteZa.XamAndroid.Device.BluetoothDeviceReceiver m_bluetoothReceiver;
        /// <summary>
        /// True while m_bluetoothReceiver is registered. OnPause clears it, and OnResume registers
        /// the receiver again only when it is false, so the receiver is never registered twice.
        /// </summary>
        private bool m_receiverRegistered;

        /// <summary>
        /// Gets or sets the barcode scanning service.
        /// </summary>
        /// <value>The barcode scanning service.</value>
        public AndroidBarcodeScanService BarcodeScanningService { get; private set; }

        /// <summary>
        /// Gets or sets the shortcut reading service.
        /// </summary>
        /// <value>The shortcut reading service.</value>
        public ShortcutService ShortcutReadingService { get; private set; }

        /// <summary>
        /// Initializes the services.
        /// </summary>
        private void InitServices()
        {
            // Honeywell is the default scanner; OnOpened can replace it with a Zebra one.
            BarcodeScanningService = new HoneywellScannerManager();
            VendoAppContext.SetIsCollectorDevice(true);
            m_bluetoothReceiver = new BluetoothDeviceReceiver();
            RegisterReceiver(m_bluetoothReceiver, new IntentFilter(global::Android.Bluetooth.BluetoothDevice.ActionFound));
            // Marking the receiver as registered here stops the OnResume that follows OnCreate
            // from registering it a second time.
            m_receiverRegistered = true;

            if (!VendoAppContext.IsCollectorDevice)
                BarcodeScanningService = new TalteZa.XamAndroid.Device.Scanner.BluetoothScannerManager();

            ShortcutReadingService = new ShortcutService();
        }

        /// <summary>
        /// Holds key-ups that wait for the debounce task. A thread-pool task shares this list, so
        /// every access takes _keysLock.
        /// </summary>
        private IList<(Keycode keyCode, KeyEvent keyEvent, int unicodeChar)> _keys = new List<(Keycode keyCode, KeyEvent keyEvent, int unicodeChar)>();
        private readonly object _keysLock = new object();
        private IList<(Keycode keyCode, KeyEvent keyEvent, int unicodeChar)> _defaultResult;
        private IList<(Keycode keyCode, KeyEvent keyEvent, int unicodeChar)> _externalResult;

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
            // From here on, clearing Current makes AndroidOldPermissionsHelper.Context null.
            Current = null;
            VendoDictionaries.ClearCache();
            ListLookupManager.ClearCache();
            VendoSettingsManager.Clear();

            ((ActivityManager)GetSystemService(ActivityService))?.KillBackgroundProcesses(PackageName);
            // Kills the app's own process, so no static state such as Current or the request
            // counters carries over to a later launch.
            Process.KillProcess(Process.MyPid());
            Java.Lang.JavaSystem.Exit(0);

            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Listeners get Resume before the receiver is registered again.
            Resume?.Invoke(this, new EventArgs());
            if (!m_receiverRegistered)
            {
                RegisterReceiver(m_bluetoothReceiver, new IntentFilter(global::Android.Bluetooth.BluetoothDevice.ActionFound));
                m_receiverRegistered = true;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            Pause?.Invoke(this, new EventArgs());
            UnregisterReceiver(m_bluetoothReceiver);
            m_receiverRegistered = false;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The requestCode given to StartActivityForResult comes back as RequestId, which the
            // ResultService handlers compare against.
            ActivityResult?.Invoke(this, new ActivityResultEventArgs
            {
                RequestId = requestCode,
                ResultCode = resultCode,
                Data = data
            });
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // The event is raised before the EMDK handler and Xamarin.Essentials see the same
            // answer.
            RequestPermissionResult?.Invoke(this, new PermissionsResultEventArgs
            {
                RequestId = requestCode,
                Permissions = permissions,
                GrantResults = grantResults
            });

            if (this is EMDKManager.IEMDKListener)
                PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Xamarin.Essentials completes its own permission requests only when this callback is
            // passed on to it.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Location callbacks are only raised again as events for whoever subscribed.
        /// </summary>
        public void OnLocationChanged(global::Android.Locations.Location location)
        {
            LocationChanged?.Invoke(this, new LocationEventArgs { Location = location });
        }

        void ILocationListener.OnProviderDisabled(string provider)
        {
            ProviderDisabled?.Invoke(this, new LocationProviderEventArgs { Provider = provider });
        }

        void ILocationListener.OnProviderEnabled(string provider)
        {
            ProviderEnabled?.Invoke(this, new LocationProviderEventArgs { Provider = provider });
        }

        void ILocationListener.OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            StatusChanged?.Invoke(this, new LocationStatusEventArgs { Provider = provider, Status = status, Extras = extras });
        }

        public void OnConnected(Bundle connectionHint) { }
        public void OnConnectionSuspended(int cause) { }
        public void OnConnectionFailed(ConnectionResult result) { }

        private string _input;
        /// <summary>
        /// Each key-up cancels the previous source, so only the task of the last key in a burst
        /// empties the buffer.
        /// </summary>
        private CancellationTokenSource _identityPasswordTokenSource;

        /// <summary>
        /// Debounces keystroke scanners on non-collector devices: keys are buffered, and once 150
        /// ms pass with no further key-up the buffered text goes to the barcode service. For
        /// example, quick key-ups that resolve to A, B, C and 1 cancel the first three tasks. The
        /// fourth task takes the four-character string and, because it is longer than 3, reports it
        /// as a scan.
        /// </summary>
        public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (!VendoAppContext.IsCollectorDevice)
            {
                _identityPasswordTokenSource?.Cancel();
                _identityPasswordTokenSource = new CancellationTokenSource();
                var token = _identityPasswordTokenSource.Token;

                lock (_keysLock)
                {
                    // _input starts as null; appending to a null string yields just the appended
                    // text.
                    _input += AndroidKeyCodeHelper.ResolveKeyForKeystrokeScanner(e);

                    _keys.Add((keyCode, e, e.GetUnicodeChar(e.MetaState)));
                }

                Task.Run(async () =>
                {
                    await Task.Delay(150).ConfigureAwait(false);

                    if (token.IsCancellationRequested)
                        return;

                    List<(Keycode keyCode, KeyEvent keyEvent, int unicodeChar)> tmp;
                    string barcode;
                    // Taking and clearing the buffer under the lock means keys that arrive
                    // meanwhile start a new burst.
                    lock (_keysLock)
                    {
                        tmp = _keys?.ToList();
                        barcode = _input;

                        _input = string.Empty;
                        _keys?.Clear();
                    }

                    if (_defaultResult == null)
                        _defaultResult = tmp?.ToList();
                    else if (_externalResult == null)
                        _externalResult = tmp?.ToList();

                    var defaultMapping = _defaultResult?.ToList();
                    var externalMapping = _externalResult?.ToList();

                    _defaultResult?.Clear();
                    _externalResult?.Clear();

                    // Bursts of three characters or fewer are dropped, because the buffer is
                    // already cleared. The scan is reported on a thread-pool thread, not on the UI
                    // thread.
                    if (!string.IsNullOrEmpty(barcode) && barcode.Length > 3)
                        BarcodeScanningService?.InvokeScannerDataReceived(barcode);
                });
            }

            // Key-ups always reach the base handling, whether they were part of a scan or not.
            return base.OnKeyUp(keyCode, e);
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (VendoAppContext.IsCollectorDevice)
            {
                // Ctrl, Alt, Shift and Tab presses never become shortcuts; other keys do when they
                // resolve to a non-empty key.
                if (keyCode != Keycode.CtrlLeft && keyCode != Keycode.CtrlRight && keyCode != Keycode.AltLeft && keyCode != Keycode.AltRight && keyCode != Keycode.Tab && keyCode != Keycode.ShiftLeft && keyCode != Keycode.ShiftRight)
                {
                    string key = AndroidKeyCodeHelper.ResolveKeyCode(e);
                    if (!string.IsNullOrEmpty(key))
                        ShortcutReadingService?.InvokeShortcutReceived(key);
                }
            }

            // KeyDown is raised for every key on every device type, after any shortcut.
            KeyDown?.Invoke(this, new AndroidKeyEventArgs { KeyEvent = e, KeyCode = keyCode });
            return base.OnKeyDown(keyCode, e);
        }

        public void OnOpened(EMDKManager emdkManagerInstance)
        {
            // Once the EMDK manager opens, a Zebra scanner replaces whatever scanner was set.
            BarcodeScanningService = new ZebraScannerManager(emdkManagerInstance);
        }

        public void OnClosed()
        {
            try
            {
                if (BarcodeScanningService != null)
                    BarcodeScanningService.Dispose();
            }
            finally
            {
                // Cleared in finally, so even a Dispose that throws leaves no disposed scanner in
                // place.
                BarcodeScanningService = null;
            }
        }

        public static MainActivity Current { get; private set; }

        private bool _isStarted;
        /// <summary>
        /// Runs Program.Main at most once per activity instance.
        /// </summary>
        protected override void OnStartup()
        {
            if (!_isStarted)
            {
                TalteZa.XamAndroid.Program.Main();
                _isStarted = true;
            }
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            // Current and the exception hooks are set before base.OnCreate runs; InitServices
            // comes last, after Xamarin.Essentials is initialised.
            Current = this;
            InitializeExceptionsEvents();
            VendoAppContext.Initializer.SetStartupArguments(Intent.GetStringExtra("StartupLink"), Intent.GetStringExtra("StartupProfile"));

            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // Keeps the display on while this activity is shown.
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

            // Init services
            InitServices();
        }

        /// <summary>
        /// This overload only sets Current before the base method runs.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            Current = this;
            base.OnCreate(savedInstanceState, persistentState);
        }

        private static bool s_exceptionsEventsInitialized;
        /// <summary>
        /// The static flag attaches the three handlers once per process, however often this method
        /// is called.
        /// </summary>
        public static void InitializeExceptionsEvents()
        {
            if (s_exceptionsEventsInitialized)
                return;

            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledExceptionRaiser;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            s_exceptionsEventsInitialized = true;
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {

        }

        static void AndroidEnvironmentOnUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs raiseThrowableEventArgs)
        {
            // Marking the throwable as handled stops Xamarin.Android's default handling of an
            // unhandled exception, so the exception does not tear down the app.
            raiseThrowableEventArgs.Handled = true;
        }

        /// <summary>
        /// Implemented explicitly so that IPermissionResultActivity callers reach
        /// Activity.RequestPermissions; the answer comes back through OnRequestPermissionsResult.
        /// </summary>
        void IPermissionResultActivity.RequestPermissions(string[] permissions, int requestCode)
        {
            RequestPermissions(permissions, requestCode);
        }
    }
}
