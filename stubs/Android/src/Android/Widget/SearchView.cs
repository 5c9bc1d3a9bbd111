// Stands in for Android.Widget.SearchView (Mono.Android): a search box.
using Android.Content;
using Android.Views;

namespace Android.Widget;

public class SearchView : ViewGroup
{
    public SearchView(Context context) : base(context)
    {
    }

    public string Query { get; set; }
}
