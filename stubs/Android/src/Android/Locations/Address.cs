// Stands in for Android.Locations.Address (Mono.Android): an address the Geocoder gives for a position.
namespace Android.Locations;

public class Address : Java.Lang.Object
{
    public string Thoroughfare { get; set; }
    public string SubThoroughfare { get; set; }
    public string FeatureName { get; set; }
    public string Locality { get; set; }
    public string SubAdminArea { get; set; }
    public string AdminArea { get; set; }
    public string PostalCode { get; set; }
    public string CountryName { get; set; }
}
