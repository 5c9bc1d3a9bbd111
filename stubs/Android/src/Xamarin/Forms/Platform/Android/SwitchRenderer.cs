// Stands in for Xamarin.Forms.Platform.Android.SwitchRenderer (Xamarin.Forms.Platform.Android.dll): renders a Switch as a native switch.
using Android.Content;
using ASwitch = global::Android.Widget.Switch;

namespace Xamarin.Forms.Platform.Android;

public class SwitchRenderer : ViewRenderer<Switch, ASwitch>
{
    public SwitchRenderer(Context context) : base(context)
    {
    }

    protected override ASwitch CreateNativeControl() => new ASwitch(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
