// Part of the Android stand-in's host hooks (no Android type): what the device and the Android system do for the app.
// A host program (stubs/AndroidHost) or a test sets MainThread, runs Launch/RunPendingStarts/Back on it, and tells the
// device what happens (Scan, RaiseUnhandledException, DeliverResult). Activities are kept in one back stack.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Content.PM;

namespace Android.Hosting;

public static class Host
{
    private static readonly List<Activity> s_activities = new();
    private static readonly HashSet<string> s_granted = new();

    // The app's UI thread; Application.SynchronizationContext and Device.BeginInvokeOnMainThread post to it.
    public static UiThread MainThread { get; set; }

    // The manifest's package name; until the host sets it, the name of the program that runs.
    public static string PackageName { get; set; } = Assembly.GetEntryAssembly()?.GetName().Name?.ToLowerInvariant() ?? "app";

    // Where toasts and the host's notes are written, one line each.
    public static TextWriter Output { get; set; } = Console.Out;

    // Answers a permission request; everything is granted unless the host says otherwise.
    public static Func<string, bool> AnswerPermission { get; set; } = _ => true;

    // Where the device is, null while it has no fix: at start the environment variable ANDROID_LOCATION
    // ("latitude,longitude", e.g. 52.2297,21.0122).
    public static (double Latitude, double Longitude)? Location { get; set; } = ParseLocation(Environment.GetEnvironmentVariable("ANDROID_LOCATION"));

    // Ends the app (JavaSystem.Exit, Process.KillProcess of the own process).
    public static Action<int> ExitHandler { get; set; } = code => Environment.Exit(code);

    // Activity starts the app asked for, in order; RunPendingStarts launches those that name an activity class.
    public static ConcurrentQueue<ActivityRequest> PendingStarts { get; } = new();

    public static event Action<ActivityRequest> StartRequested;

    public static IReadOnlyList<Activity> Activities
    {
        get { lock (s_activities) return s_activities.ToList(); }
    }

    public static Activity CurrentActivity
    {
        get { lock (s_activities) return s_activities.LastOrDefault(); }
    }

    private static (double, double)? ParseLocation(string text)
    {
        var parts = text?.Split(',');
        return parts?.Length == 2
            && double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var latitude)
            && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var longitude)
            ? (latitude, longitude) : null;
    }

    public static void Post(Action action)
    {
        SynchronizationContext context = MainThread ?? SynchronizationContext.Current;
        if (context != null)
            context.Post(_ => action(), null);
        else
            Task.Run(action);
    }

    public static void WriteLine(string line) => Output?.WriteLine(line);

    public static void Exit(int code) => ExitHandler?.Invoke(code);

    // Creates the activity an explicit intent names and runs it to resumed, pausing and stopping the one below it
    // (finished instead when its [Activity] says NoHistory). A SingleTask activity that exists already, or a SingleTop
    // start of the activity on top, comes to the top instead. Returns null for an intent that names no activity class.
    public static Activity Launch(Intent intent)
    {
        // The app's files folder (SpecialFolder.Personal: Documents under the user's home here) is there before the app runs,
        // as on a device; .NET gives an empty path (the current folder) for one that does not exist.
        Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.DoNotVerify));
        var type = intent.ComponentType;
        if (type == null || !typeof(Activity).IsAssignableFrom(type))
            return null;

        var attribute = type.GetCustomAttribute<ActivityAttribute>();
        var previous = CurrentActivity;
        var existing = Activities.LastOrDefault(a => a.GetType() == type);
        if (existing != null && (attribute?.LaunchMode == LaunchMode.SingleTask
            || (existing == previous && (attribute?.LaunchMode == LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop)))))
        {
            foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
                above.Finish();
            existing.Intent = intent;
            return existing;
        }

        previous?.PerformPause();
        var activity = (Activity)Activator.CreateInstance(type);
        activity.Intent = intent;
        lock (s_activities)
            s_activities.Add(activity);
        activity.PerformCreate();
        activity.PerformStart();
        activity.PerformResume();

        if (previous != null)
        {
            previous.PerformStop();
            if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Remove(previous, false);
        }
        return activity;
    }

    // Launches every pending start that names an activity class; returns the others (implicit intents such as e-mail,
    // a web address or a phone call), for the host to show or to answer with DeliverResult.
    public static IList<ActivityRequest> RunPendingStarts()
    {
        var unresolved = new List<ActivityRequest>();
        while (PendingStarts.TryDequeue(out var request))
        {
            if (Launch(request.Intent) == null)
                unresolved.Add(request);
        }
        return unresolved;
    }

    // The device's back key.
    public static void Back() => CurrentActivity?.OnBackPressed();

    // Answers a StartActivityForResult request.
    public static void DeliverResult(ActivityRequest request, Result resultCode, Intent data = null)
    {
        if (request.Caller is Activity caller && request.RequestCode >= 0)
            Post(() => caller.PerformActivityResult(request.RequestCode, resultCode, data));
    }

    // The scanner of the device read a code: the Honeywell and Zebra (EMDK) scanners the app enabled report it, and a
    // keyboard-wedge scanner types it into the current activity, key by key, ending with Enter.
    public static void Scan(string code)
    {
        Honeywell.AIDC.CrossPlatform.BarcodeReader.DeliverScan(code);
        Symbol.XamarinEMDK.Barcode.Scanner.DeliverScan(code);
        Post(() =>
        {
            foreach (var c in code + "\n")
            {
                var (key, meta) = KeyOf(c);
                if (key == 0 || CurrentActivity is not { } activity)
                    continue;
                activity.OnKeyDown(key, new KeyEvent(KeyEventActions.Down, key, meta));
                activity.OnKeyUp(key, new KeyEvent(KeyEventActions.Up, key, meta));
            }
        });
    }

    // The key (with Shift) that types the character; 0 for one no key of KeyEvent types.
    private static (Keycode, MetaKeyStates) KeyOf(char c) => c switch
    {
        >= '0' and <= '9' => (Keycode.Num0 + (c - '0'), MetaKeyStates.None),
        >= 'a' and <= 'z' => (Keycode.A + (c - 'a'), MetaKeyStates.None),
        >= 'A' and <= 'Z' => (Keycode.A + (c - 'A'), MetaKeyStates.ShiftOn),
        ' ' => (Keycode.Space, MetaKeyStates.None),
        '\n' => (Keycode.Enter, MetaKeyStates.None),
        '-' => (Keycode.Minus, MetaKeyStates.None),
        '_' => (Keycode.Minus, MetaKeyStates.ShiftOn),
        '.' => (Keycode.Period, MetaKeyStates.None),
        '/' => (Keycode.Slash, MetaKeyStates.None),
        _ => (0, MetaKeyStates.None),
    };

    // An exception nothing caught on the UI thread: AndroidEnvironment.UnhandledExceptionRaiser first, then the Java
    // default handler. Returns true when one of them handled it.
    public static bool RaiseUnhandledException(Exception exception)
    {
        if (Android.Runtime.AndroidEnvironment.Raise(exception))
            return true;
        var handler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
        if (handler == null)
            return false;
        handler.UncaughtException(new Java.Lang.Thread(), exception as Java.Lang.Throwable ?? new Java.Lang.Throwable(exception.Message, exception));
        return true;
    }

    internal static void RequestStart(ActivityRequest request)
    {
        PendingStarts.Enqueue(request);
        StartRequested?.Invoke(request);
    }

    internal static bool Answer(string permission)
    {
        var granted = AnswerPermission?.Invoke(permission) ?? false;
        lock (s_granted)
        {
            if (granted)
                s_granted.Add(permission);
            else
                s_granted.Remove(permission);
        }
        return granted;
    }

    internal static bool IsGranted(string permission)
    {
        lock (s_granted)
            return s_granted.Contains(permission);
    }

    internal static void Finish(Activity activity)
    {
        bool wasTop = CurrentActivity == activity;
        if (wasTop)
            activity.PerformPause();
        Remove(activity, wasTop);
    }

    private static void Remove(Activity activity, bool wasTop)
    {
        lock (s_activities)
        {
            if (!s_activities.Remove(activity))
                return;
        }
        // A finished top activity is paused first and stopped after the next one resumed; the others are stopped already.
        var next = CurrentActivity;
        if (wasTop)
        {
            if (next != null)
            {
                next.PerformStart();
                next.PerformResume();
            }
            activity.PerformStop();
        }
        activity.PerformDestroy();
    }
}
