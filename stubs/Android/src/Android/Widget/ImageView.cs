// Stands in for Android.Widget.ImageView (Mono.Android): the drawable it shows and how it is scaled.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget;

public class ImageView : View
{
    public ImageView(Context context) : base(context)
    {
    }

    public Drawable Drawable { get; private set; }
    public ScaleType Scale { get; private set; } = ScaleType.FitCenter;

    public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

    public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

    /// <summary>
    /// Only two of Android's scale types exist here, CENTER and FIT_CENTER, the latter being
    /// Android's default too.
    /// </summary>
    public sealed class ScaleType : Java.Lang.Object
    {
        public static readonly ScaleType Center = new("CENTER");
        public static readonly ScaleType FitCenter = new("FIT_CENTER");

        private readonly string _name;

        private ScaleType(string name)
        {
            _name = name;
        }

        public override string ToString() => _name;
    }
}
