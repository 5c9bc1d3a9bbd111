// Stands in for Android.Support.V7.Widget.Toolbar (Xamarin.Android.Support.v7.AppCompat): an action bar with its menu
// and navigation (back) button listener.
using Android.Content;
using Android.Views;

namespace Android.Support.V7.Widget;

public class Toolbar : ViewGroup
{
    public Toolbar(Context context) : base(context)
    {
    }

    public IMenu Menu { get; } = new Menu();
    public View.IOnClickListener NavigationOnClickListener { get; private set; }

    public void SetNavigationOnClickListener(View.IOnClickListener listener) => NavigationOnClickListener = listener;
}
