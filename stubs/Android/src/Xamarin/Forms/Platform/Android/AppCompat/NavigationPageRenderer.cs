// Stands in for Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer (Xamarin.Forms.Platform.Android.dll):
// renders a NavigationPage.
using Android.Content;

namespace Xamarin.Forms.Platform.Android.AppCompat;

public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
{
    public NavigationPageRenderer(Context context) : base(context)
    {
    }
}
