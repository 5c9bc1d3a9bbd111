// Stands in for Android.Content.ActivityNotFoundException (Mono.Android).
namespace Android.Content;

public class ActivityNotFoundException : Java.Lang.Throwable
{
    public ActivityNotFoundException(string message) : base(message)
    {
    }
}
