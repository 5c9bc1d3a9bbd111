// Stands in for Android.Gms.Location.ILocationListener (Xamarin.GooglePlayServices.Location).
namespace Android.Gms.Location;

public interface ILocationListener
{
    void OnLocationChanged(Android.Locations.Location location);
}
