// Stands in for Xamarin.Forms.Platform.Android.ListViewRenderer (Xamarin.Forms.Platform.Android.dll): renders a ListView as a native list view.
using Android.Content;
using AListView = global::Android.Widget.ListView;

namespace Xamarin.Forms.Platform.Android;

public class ListViewRenderer : ViewRenderer<ListView, AListView>
{
    public ListViewRenderer(Context context) : base(context)
    {
    }

    protected override AListView CreateNativeControl() => new AListView(Context);

    protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
    {
        EnsureControl(e.NewElement);
        base.OnElementChanged(e);
    }
}
