// Stands in for Xamarin.Forms.Platform.Android.FormsEditText (Xamarin.Forms.Platform.Android.dll): the edit text of
// Entry and Editor renderers.
using Android.Content;
using EditText = global::Android.Widget.EditText;

namespace Xamarin.Forms.Platform.Android;

public class FormsEditText : EditText
{
    public FormsEditText(Context context) : base(context)
    {
    }
}
