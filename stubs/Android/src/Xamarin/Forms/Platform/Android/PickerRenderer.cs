// Stands in for Xamarin.Forms.Platform.Android.PickerRenderer (Xamarin.Forms.Platform.Android.dll): renders a Picker as an edit text that opens the choice.
using Android.Content;
using EditText = global::Android.Widget.EditText;

namespace Xamarin.Forms.Platform.Android;

public class PickerRenderer : ViewRenderer<Picker, EditText>
{
    public PickerRenderer(Context context) : base(context)
    {
    }

    protected override EditText CreateNativeControl() => new EditText(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
