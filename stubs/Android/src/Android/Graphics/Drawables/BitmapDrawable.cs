// Stands in for Android.Graphics.Drawables.BitmapDrawable (Mono.Android).
using Android.Views;

namespace Android.Graphics.Drawables;

/// <summary>
/// Holds a bitmap and its gravity.
/// </summary>
public class BitmapDrawable : Drawable
{
    public BitmapDrawable(Bitmap bitmap)
    {
        Bitmap = bitmap;
    }

    public Bitmap Bitmap { get; }
    public GravityFlags Gravity { get; set; }
}
