// Stands in for Xamarin.Forms.Platform.Android.AppCompat.TabbedPageRenderer (Xamarin.Forms.Platform.Android.dll):
// renders a TabbedPage.
using Android.Content;

namespace Xamarin.Forms.Platform.Android.AppCompat;

public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
{
    public TabbedPageRenderer(Context context) : base(context)
    {
    }
}
