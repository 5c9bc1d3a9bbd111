// Stands in for Android.Graphics.Drawables.Drawable (Mono.Android): something drawable, here a named resource or a
// bitmap, with its colour filter.
namespace Android.Graphics.Drawables;

public class Drawable : Java.Lang.Object
{
    public Drawable()
    {
    }

    internal Drawable(string name)
    {
        Name = name;
    }

    public string Name { get; }
    public Color? ColorFilter { get; private set; }

    public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;
}
