// Stands in for Xamarin.Forms.Platform.Android.ImageRenderer (Xamarin.Forms.Platform.Android.dll): renders an Image as an image view.
using Android.Content;
using ImageView = global::Android.Widget.ImageView;

namespace Xamarin.Forms.Platform.Android;

public class ImageRenderer : ViewRenderer<Image, ImageView>
{
    public ImageRenderer(Context context) : base(context)
    {
    }

    protected override ImageView CreateNativeControl() => new ImageView(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
