// Stands in for Android.Net.Wifi.WifiInfo (Mono.Android): the Wi-Fi connection's received signal strength (dBm).
namespace Android.Net.Wifi;

public class WifiInfo : Java.Lang.Object
{
    internal WifiInfo(int rssi)
    {
        Rssi = rssi;
    }

    public int Rssi { get; }
}
