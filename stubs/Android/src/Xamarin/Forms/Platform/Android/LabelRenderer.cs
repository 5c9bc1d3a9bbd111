// Stands in for Xamarin.Forms.Platform.Android.LabelRenderer (Xamarin.Forms.Platform.Android.dll): renders a Label as a text view.
using Android.Content;
using TextView = global::Android.Widget.TextView;

namespace Xamarin.Forms.Platform.Android;

public class LabelRenderer : ViewRenderer<Label, TextView>
{
    public LabelRenderer(Context context) : base(context)
    {
    }

    protected override TextView CreateNativeControl() => new TextView(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
