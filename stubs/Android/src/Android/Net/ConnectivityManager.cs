// Stands in for Android.Net.ConnectivityManager (Mono.Android): the device's network is the host's. The first network
// interface of the host that is up (loopback apart) is the active network: a mobile one (PPP, WWAN) is the device's
// mobile network, any other (wired or wireless) its Wi-Fi, as an emulator puts the host's link to the device. None up:
// no active network.
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net;

public class ConnectivityManager : Java.Lang.Object
{
    public NetworkInfo ActiveNetworkInfo
        => ActiveInterface() is { } active
            ? new NetworkInfo(active.NetworkInterfaceType is NetworkInterfaceType.Ppp or NetworkInterfaceType.Wwanpp or NetworkInterfaceType.Wwanpp2
                ? ConnectivityType.Mobile : ConnectivityType.Wifi, true)
            : null;

    internal static NetworkInterface ActiveInterface()
        => NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(x => x.OperationalStatus == OperationalStatus.Up
            && x.NetworkInterfaceType is not (NetworkInterfaceType.Loopback or NetworkInterfaceType.Tunnel));
}
