// Stands in for Android.Widget.ListView (Mono.Android): a list of rows.
using Android.Content;
using Android.Views;

namespace Android.Widget;

public class ListView : ViewGroup
{
    public ListView(Context context) : base(context)
    {
    }
}
