// Stands in for Android.Gms.Common.GoogleApiAvailability (Xamarin.GooglePlayServices.Base): this host has no Google
// Play services, so it answers ServiceMissing, as such a device does.
using Android.Content;

namespace Android.Gms.Common;

public class GoogleApiAvailability : Java.Lang.Object
{
    public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

    public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;
}
