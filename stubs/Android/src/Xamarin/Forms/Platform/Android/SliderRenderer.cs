// Stands in for Xamarin.Forms.Platform.Android.SliderRenderer (Xamarin.Forms.Platform.Android.dll): renders a Slider as a seek bar.
using Android.Content;
using SeekBar = global::Android.Widget.SeekBar;

namespace Xamarin.Forms.Platform.Android;

public class SliderRenderer : ViewRenderer<Slider, SeekBar>
{
    public SliderRenderer(Context context) : base(context)
    {
    }

    protected override SeekBar CreateNativeControl() => new SeekBar(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
