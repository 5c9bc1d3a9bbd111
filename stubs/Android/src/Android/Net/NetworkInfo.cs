// Stands in for Android.Net.NetworkInfo (Mono.Android): a network the device is on, its kind and its subtype's name
// (empty for Wi-Fi, as on the device).
namespace Android.Net;

public class NetworkInfo : Java.Lang.Object
{
    internal NetworkInfo(ConnectivityType type, bool isConnected)
    {
        Type = type;
        IsConnected = isConnected;
    }

    public ConnectivityType Type { get; }

    public bool IsConnected { get; }

    public string SubtypeName => "";
}
