// Stands in for Xamarin.Forms.Platform.Android.PageRenderer (Xamarin.Forms.Platform.Android.dll): renders a Page.
using Android.Content;

namespace Xamarin.Forms.Platform.Android;

public class PageRenderer : VisualElementRenderer<Page>
{
    public PageRenderer(Context context) : base(context)
    {
    }
}
