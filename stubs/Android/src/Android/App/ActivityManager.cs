// Stands in for Android.App.ActivityManager (Mono.Android): there are no other processes to kill here.
namespace Android.App;

public class ActivityManager : Java.Lang.Object
{
    public void KillBackgroundProcesses(string packageName)
    {
    }
}
