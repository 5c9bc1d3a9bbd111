// Stands in for Android.Locations.Geocoder (Mono.Android): the device has no geocoding service,
// so a position gives no addresses.
using System.Collections.Generic;
using Android.Content;

namespace Android.Locations;

public class Geocoder : Java.Lang.Object
{
    public Geocoder(Context context)
    {
    }

    public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => new List<Address>();
}
