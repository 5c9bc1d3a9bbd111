// Stands in for Android.Widget.Button (Mono.Android).
using Android.Content;

namespace Android.Widget;

public class Button : TextView
{
    public Button(Context context) : base(context)
    {
    }
}
