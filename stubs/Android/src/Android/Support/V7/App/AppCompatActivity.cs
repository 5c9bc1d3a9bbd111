// Stands in for Android.Support.V7.App.AppCompatActivity (Xamarin.Android.Support.v7.AppCompat): an Activity.
namespace Android.Support.V7.App;

public class AppCompatActivity : Android.App.Activity
{
}
