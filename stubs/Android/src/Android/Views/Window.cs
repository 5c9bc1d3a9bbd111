// Stands in for Android.Views.Window (Mono.Android): an activity's window flags and status-bar colour.
using Android.Graphics;

namespace Android.Views;

public class Window : Java.Lang.Object
{
    public WindowManagerFlags Flags { get; private set; }
    public Color StatusBarColor { get; private set; }

    public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

    public void SetStatusBarColor(Color color) => StatusBarColor = color;
}
