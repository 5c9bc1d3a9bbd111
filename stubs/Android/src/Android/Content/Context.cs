// Stands in for Android.Content.Context (Mono.Android): the app's handle on the host. Activities started here are handed
// to the host (Android.Hosting.Host.PendingStarts); broadcasts go to the receivers registered in this process;
// permissions are the ones the host granted; files live under the user's home (SpecialFolder.Personal, as on Android).
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hosting;

namespace Android.Content;

public abstract class Context : Java.Lang.Object
{
    public const string ActivityService = "activity";
    public const string ConnectivityService = "connectivity";
    public const string InputMethodService = "input_method";
    public const string LocationService = "location";
    public const string NotificationService = "notification";
    public const string WifiService = "wifi";

    private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> s_receivers = new();

    public virtual Resources Resources => Resources.System;

    public virtual string PackageName => Host.PackageName;

    public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

    public virtual Java.Lang.Object GetSystemService(string name) => name switch
    {
        ActivityService => new App.ActivityManager(),
        ConnectivityService => new Net.ConnectivityManager(),
        InputMethodService => new Views.InputMethods.InputMethodManager(),
        LocationService => new Locations.LocationManager(),
        NotificationService => new App.NotificationManager(),
        WifiService => new Net.Wifi.WifiManager(),
        _ => null,
    };

    public virtual void StartActivity(Intent intent) => Host.RequestStart(new ActivityRequest(intent, this, -1));

    public virtual Permission CheckSelfPermission(string permission)
        => Host.IsGranted(permission) ? Permission.Granted : Permission.Denied;

    public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
    {
        lock (s_receivers)
            s_receivers.Add((receiver, filter, this));
        // Always null here; Android returns the sticky broadcast that matches the filter, if there
        // is one.
        return null;
    }

    public virtual void UnregisterReceiver(BroadcastReceiver receiver)
    {
        lock (s_receivers)
            s_receivers.RemoveAll(x => x.Receiver == receiver);
    }

    public virtual void SendBroadcast(Intent intent)
    {
        List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> targets;
        lock (s_receivers)
            targets = s_receivers.Where(x => x.Filter.HasAction(intent.Action)).ToList();
        foreach (var target in targets.GroupBy(x => x.Receiver).Select(x => x.First()))
            Host.Post(() => target.Receiver.OnReceive(target.Context, intent));
    }
}
