// Stands in for Xamarin.Forms.Platform.Android.FrameRenderer (Xamarin.Forms.Platform.Android.dll): renders a Frame.
using Android.Content;

namespace Xamarin.Forms.Platform.Android;

public class FrameRenderer : VisualElementRenderer<Frame>
{
    public FrameRenderer(Context context) : base(context)
    {
    }
}
