// Stands in for Android.Locations.Location (Mono.Android): a position fix. Altitude, speed, bearing and the accuracies
// are there (Has...) once set.
namespace Android.Locations;

public class Location : Java.Lang.Object
{
    private double? _altitude;
    private float? _speed, _bearing, _accuracy, _verticalAccuracy;

    public Location(string provider)
    {
        Provider = provider;
    }

    /// <summary>
    /// Fixed at construction in this stub, unlike Android's Location, whose provider can also be
    /// changed later with setProvider.
    /// </summary>
    public string Provider { get; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public double Altitude { get => _altitude ?? 0; set => _altitude = value; }
    public bool HasAltitude => _altitude != null;
    public float Speed { get => _speed ?? 0; set => _speed = value; }
    public bool HasSpeed => _speed != null;
    public float Bearing { get => _bearing ?? 0; set => _bearing = value; }
    public bool HasBearing => _bearing != null;
    public float Accuracy { get => _accuracy ?? 0; set => _accuracy = value; }
    public bool HasAccuracy => _accuracy != null;
    public float VerticalAccuracyMeters { get => _verticalAccuracy ?? 0; set => _verticalAccuracy = value; }
    public bool HasVerticalAccuracy => _verticalAccuracy != null;
}
