// Stands in for Android.Locations.LocationManager (Mono.Android): the device's position. The device has one provider,
// "gps", enabled while the host knows where the device is (Android.Hosting.Host.Location); a listener that asks for
// updates gets that position on the UI thread, the way a fix comes in.
using System.Collections.Generic;
using Android.Hosting;

namespace Android.Locations;

public class LocationManager : Java.Lang.Object
{
    public const string GpsProvider = "gps";

    public IList<string> GetProviders(bool enabledOnly)
        => !enabledOnly || Host.Location != null ? new List<string> { GpsProvider } : new List<string>();

    public Location GetLastKnownLocation(string provider)
        => provider == GpsProvider && Host.Location is { } fix ? new Location(provider) { Latitude = fix.Latitude, Longitude = fix.Longitude } : null;

    public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
    {
        if (GetLastKnownLocation(provider) is { } location)
            Host.Post(() => listener.OnLocationChanged(location));
    }

    public void RemoveUpdates(ILocationListener listener)
    {
    }
}
