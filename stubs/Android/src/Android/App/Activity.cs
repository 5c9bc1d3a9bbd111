// Stands in for Android.App.Activity (Mono.Android): a screen of the app. The host (Android.Hosting.Host) creates it from
// an Intent and drives its lifecycle: OnCreate, OnStart, OnResume, then OnPause, OnStop, OnDestroy. Activities it starts,
// and activities started for a result, are handed to the host; permission requests are answered by the host.
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Hosting;
using Android.OS;
using Android.Views;

namespace Android.App;

public class Activity : Context
{
    public Intent Intent { get; set; }
    public Window Window { get; } = new Window();
    public int ContentViewLayoutId { get; private set; }
    public bool IsFinishing { get; private set; }

    protected virtual void OnCreate(Bundle savedInstanceState)
    {
    }

    public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) => OnCreate(savedInstanceState);

    protected virtual void OnStart()
    {
    }

    protected virtual void OnResume()
    {
    }

    protected virtual void OnPause()
    {
    }

    protected virtual void OnStop()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
    }

    public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
    {
    }

    public virtual void OnConfigurationChanged(Configuration newConfig)
    {
    }

    public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;

    public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
    {
        if (keyCode != Keycode.Back)
            return false;
        OnBackPressed();
        return true;
    }

    public virtual void OnBackPressed() => Finish();

    public virtual void Finish()
    {
        if (IsFinishing)
            return;
        IsFinishing = true;
        Host.Finish(this);
    }

    public virtual void SetContentView(int layoutResID) => ContentViewLayoutId = layoutResID;

    public virtual void StartActivityForResult(Intent intent, int requestCode)
        => Host.RequestStart(new ActivityRequest(intent, this, requestCode));

    // The host answers at once (Host.AnswerPermission) and posts the answer to OnRequestPermissionsResult.
    public void RequestPermissions(string[] permissions, int requestCode)
    {
        var results = permissions.Select(p => Host.Answer(p) ? Permission.Granted : Permission.Denied).ToArray();
        Host.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
    }

    public virtual bool ShouldShowRequestPermissionRationale(string permission) => false;

    internal void PerformCreate() => OnCreate(null);
    internal void PerformStart() => OnStart();
    internal void PerformResume() => OnResume();
    internal void PerformPause() => OnPause();
    internal void PerformStop() => OnStop();
    internal void PerformDestroy() => OnDestroy();
    internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
}
