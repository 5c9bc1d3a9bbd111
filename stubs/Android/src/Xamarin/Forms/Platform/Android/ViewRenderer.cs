// Stands in for Xamarin.Forms.Platform.Android.ViewRenderer (Xamarin.Forms.Platform.Android.dll): a renderer for any view.
using Android.Content;
using AView = global::Android.Views.View;

namespace Xamarin.Forms.Platform.Android;

public class ViewRenderer : ViewRenderer<View, AView>
{
    public ViewRenderer(Context context) : base(context)
    {
    }
}
