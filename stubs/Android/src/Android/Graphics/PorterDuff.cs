// Stands in for Android.Graphics.PorterDuff (Mono.Android): the colour-filter blend modes.
namespace Android.Graphics;

public class PorterDuff : Java.Lang.Object
{
    public sealed class Mode : Java.Lang.Object
    {
        public static readonly Mode SrcAtop = new();
    }
}
