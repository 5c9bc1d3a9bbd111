// Stands in for Xamarin.Forms.Platform.Android.ButtonRenderer (Xamarin.Forms.Platform.Android.dll): renders a Button as a native button.
using Android.Content;
using AButton = global::Android.Widget.Button;

namespace Xamarin.Forms.Platform.Android;

public class ButtonRenderer : ViewRenderer<Button, AButton>
{
    public ButtonRenderer(Context context) : base(context)
    {
    }

    protected override AButton CreateNativeControl() => new AButton(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
