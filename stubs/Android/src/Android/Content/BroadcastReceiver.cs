// Stands in for Android.Content.BroadcastReceiver (Mono.Android): gets the broadcasts sent in this process
// (Context.SendBroadcast) whose action its filter names, on the host's UI thread.
namespace Android.Content;

public abstract class BroadcastReceiver : Java.Lang.Object
{
    public abstract void OnReceive(Context context, Intent intent);
}
