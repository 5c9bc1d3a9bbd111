// Stands in for Android.Graphics.Typeface (Mono.Android).
namespace Android.Graphics;

public class Typeface : Java.Lang.Object
{
    public static Typeface Default { get; } = new Typeface();
}
