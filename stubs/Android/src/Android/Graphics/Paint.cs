// Stands in for Android.Graphics.Paint (Mono.Android): how a path is drawn.
namespace Android.Graphics;

public class Paint : Java.Lang.Object
{
    public bool AntiAlias { get; set; }
    /// <summary>
    /// Starts transparent (0) here, while a new Android Paint is opaque black.
    /// </summary>
    public Color Color { get; set; }
    public float StrokeWidth { get; set; }
    public Style PaintStyle { get; private set; } = Style.Fill;

    public void SetStyle(Style style) => PaintStyle = style;

    public sealed class Style : Java.Lang.Object
    {
        public static readonly Style Fill = new();
        public static readonly Style Stroke = new();
    }
}
