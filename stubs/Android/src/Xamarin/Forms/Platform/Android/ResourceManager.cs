// Stands in for Xamarin.Forms.Platform.Android.ResourceManager (Xamarin.Forms.Platform.Android.dll): a drawable of the
// app's resources by name (here the named drawable itself; no image is decoded).
using Android.Content;
using Android.Graphics.Drawables;

namespace Xamarin.Forms.Platform.Android;

public static class ResourceManager
{
    public static Drawable GetDrawable(this Context context, string name)
        => string.IsNullOrEmpty(name) ? null : new Drawable(System.IO.Path.GetFileNameWithoutExtension(name));
}
