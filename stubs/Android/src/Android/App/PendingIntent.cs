// Stands in for Android.App.PendingIntent (Mono.Android): an intent sent later on the app's behalf. Send hands the
// intent to a new instance of its receiver class (GetBroadcast) on the UI thread.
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

    private PendingIntent(Context context, Intent intent)
    {
        _context = context;
        _intent = intent;
    }

    public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        => new(context, intent);

    public void Send()
    {
        if (_intent.ComponentType != null)
            Host.Post(() => ((BroadcastReceiver)Activator.CreateInstance(_intent.ComponentType)).OnReceive(_context, _intent));
        else
            _context.SendBroadcast(_intent);
    }
}
