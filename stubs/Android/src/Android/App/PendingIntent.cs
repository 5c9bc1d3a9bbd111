// Stands in for Android.App.PendingIntent (Mono.Android): an intent sent later on the app's behalf. Send starts the
// activity (GetActivity) or hands the intent to a new instance of its receiver class (GetBroadcast) on the UI thread.
using System;
using Android.Content;
using Android.Hosting;

namespace Android.App;

[Flags]
public enum PendingIntentFlags
{
    UpdateCurrent = 0x08000000,
    Immutable = 0x04000000,
}

public class PendingIntent : Java.Lang.Object
{
    private readonly Context _context;
    private readonly Intent _intent;
    private readonly bool _broadcast;

    private PendingIntent(Context context, Intent intent, bool broadcast)
    {
        _context = context;
        _intent = intent;
        _broadcast = broadcast;
    }

    public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        => new(context, intent, false);

    public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        => new(context, intent, true);

    public void Send()
    {
        if (!_broadcast)
            _context.StartActivity(_intent);
        else if (_intent.ComponentType != null)
            Host.Post(() => ((BroadcastReceiver)Activator.CreateInstance(_intent.ComponentType)).OnReceive(_context, _intent));
        else
            _context.SendBroadcast(_intent);
    }
}
