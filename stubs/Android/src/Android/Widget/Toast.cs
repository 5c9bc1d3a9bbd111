// Stands in for Android.Widget.Toast (Mono.Android): a short message, written as one line to the host's output.
using Android.Content;

namespace Android.Widget;

public class Toast : Java.Lang.Object
{
    private Toast(string text, ToastLength duration)
    {
        Text = text;
        Duration = duration;
    }

    public string Text { get; }
    public ToastLength Duration { get; }

    public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

    public void Show() => Android.Hosting.Host.WriteLine("[toast] " + Text);
}

public enum ToastLength
{
    Short = 0,
    Long = 1,
}
