// Stands in for Xamarin.Forms.Platform.Android.DatePickerRenderer (Xamarin.Forms.Platform.Android.dll): renders a DatePicker as an edit text with a date dialog.
using Android.Content;
using Android.App;
using EditText = global::Android.Widget.EditText;

namespace Xamarin.Forms.Platform.Android;

public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
{
    public DatePickerRenderer(Context context) : base(context)
    {
    }

    protected override EditText CreateNativeControl() => new EditText(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }

    protected virtual DatePickerDialog CreateDatePickerDialog(int year, int month, int day) => new DatePickerDialog(Context, year, month, day);
}
