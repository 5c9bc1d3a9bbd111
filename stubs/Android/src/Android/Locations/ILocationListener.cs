// Stands in for Android.Locations.ILocationListener and Availability (Mono.Android).
namespace Android.Locations;

/// <summary>
/// Unlike Mono.Android's, this interface does not extend IJavaObject.
/// </summary>
public interface ILocationListener
{
    void OnLocationChanged(Location location);
    void OnProviderDisabled(string provider);
    void OnProviderEnabled(string provider);
    void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
}

public enum Availability
{
    OutOfService = 0,
    TemporarilyUnavailable = 1,
    Available = 2,
}
