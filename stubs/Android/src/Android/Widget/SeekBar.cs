// Stands in for Android.Widget.SeekBar (Mono.Android): a slider.
using Android.Content;
using Android.Views;

namespace Android.Widget;

public class SeekBar : View
{
    public SeekBar(Context context) : base(context)
    {
    }

    public int Max { get; set; } = 100;
    public int Progress { get; set; }
}
