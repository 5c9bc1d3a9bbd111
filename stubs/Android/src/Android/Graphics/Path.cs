// Stands in for Android.Graphics.Path (Mono.Android): a path made of circles.
namespace Android.Graphics;

public class Path : Java.Lang.Object
{
    public int CircleCount { get; private set; }

    public void AddCircle(float x, float y, float radius, Direction dir) => CircleCount++;

    public sealed class Direction : Java.Lang.Object
    {
        public static readonly Direction Cw = new();
        public static readonly Direction Ccw = new();
    }
}
