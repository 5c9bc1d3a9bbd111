// Stands in for Android.Views.InputMethods.InputMethodManager (Mono.Android): there is no soft keyboard to hide.
using Android.OS;

namespace Android.Views.InputMethods;

public class InputMethodManager : Java.Lang.Object
{
    public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
}
