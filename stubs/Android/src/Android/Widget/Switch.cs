// Stands in for Android.Widget.Switch (Mono.Android).
using Android.Content;

namespace Android.Widget;

public class Switch : CompoundButton
{
    public Switch(Context context) : base(context)
    {
    }
}
