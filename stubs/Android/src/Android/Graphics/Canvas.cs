// Stands in for Android.Graphics.Canvas (Mono.Android): nothing is drawn on this device; the calls keep the save count.
namespace Android.Graphics;

public class Canvas : Java.Lang.Object
{
    public int SaveCount { get; private set; } = 1;

    public int Save() => SaveCount++;

    public void Restore() => SaveCount--;

    public bool ClipPath(Path path) => true;

    public void DrawPath(Path path, Paint paint)
    {
    }
}
