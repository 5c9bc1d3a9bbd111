// Stands in for Xamarin.Forms.Platform.Android.TimePickerRenderer (Xamarin.Forms.Platform.Android.dll): renders a TimePicker as an edit text.
using Android.Content;
using EditText = global::Android.Widget.EditText;

namespace Xamarin.Forms.Platform.Android;

public class TimePickerRenderer : ViewRenderer<TimePicker, EditText>
{
    public TimePickerRenderer(Context context) : base(context)
    {
    }

    protected override EditText CreateNativeControl() => new EditText(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
