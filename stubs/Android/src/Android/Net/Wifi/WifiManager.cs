// Stands in for Android.Net.Wifi.WifiManager (Mono.Android): the Wi-Fi connection of the device is the host's active
// link (ConnectivityManager). Its signal is the level that the host's wireless statistics (/proc/net/wireless) give
// that interface; a wired link has no signal to lose and reads at full strength (-50 dBm), as an emulator's Wi-Fi does.
// CalculateSignalLevel is Android's: -100 dBm and below is level 0, -55 dBm and above the top level, linear between.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Android.Net.Wifi;

public class WifiManager : Java.Lang.Object
{
    private const string WirelessStatistics = "/proc/net/wireless";
    private const int MinRssi = -100, MaxRssi = -55, WiredRssi = -50;

    public WifiInfo ConnectionInfo => new WifiInfo(ConnectivityManager.ActiveInterface() is { } active ? Rssi(active.Name) : MinRssi);

    public static int CalculateSignalLevel(int rssi, int numLevels)
    {
        if (rssi <= MinRssi)
            return 0;
        if (rssi >= MaxRssi)
            return numLevels - 1;
        return (rssi - MinRssi) * (numLevels - 1) / (MaxRssi - MinRssi);
    }

    // a line of the statistics: "wlan0: 0000   58.  -52.  -256  0 0 0 0 0 0" (interface, status, link quality, level, noise, ...)
    private static int Rssi(string interfaceName)
    {
        var line = File.Exists(WirelessStatistics)
            ? File.ReadLines(WirelessStatistics).Select(x => x.Trim()).FirstOrDefault(x => x.StartsWith(interfaceName + ":", StringComparison.Ordinal))
            : null;
        var fields = line?.Substring(interfaceName.Length + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return fields?.Length > 2 && double.TryParse(fields[2].TrimEnd('.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var level)
            ? (int)level : WiredRssi;
    }
}
