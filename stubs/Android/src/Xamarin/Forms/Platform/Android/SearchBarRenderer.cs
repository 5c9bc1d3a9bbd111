// Stands in for Xamarin.Forms.Platform.Android.SearchBarRenderer (Xamarin.Forms.Platform.Android.dll): renders a SearchBar as a search view.
using Android.Content;
using SearchView = global::Android.Widget.SearchView;

namespace Xamarin.Forms.Platform.Android;

public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
{
    public SearchBarRenderer(Context context) : base(context)
    {
    }

    protected override SearchView CreateNativeControl() => new SearchView(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
