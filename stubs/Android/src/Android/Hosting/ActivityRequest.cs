// Part of the Android stand-in's host hooks (no Android type): an activity start the app asked for (StartActivity or
// StartActivityForResult), waiting for the host in Host.PendingStarts.
using Android.Content;

namespace Android.Hosting;

public sealed class ActivityRequest
{
    public ActivityRequest(Intent intent, Context caller, int requestCode)
    {
        Intent = intent;
        Caller = caller;
        RequestCode = requestCode;
    }

    public Intent Intent { get; }
    public Context Caller { get; }
    // -1 for StartActivity; the request code of StartActivityForResult otherwise.
    public int RequestCode { get; }

    public override string ToString() => RequestCode < 0 ? Intent.ToString() : $"{Intent} for result {RequestCode}";
}
