/*
 * Describes the device's active network for statistics. It reads the connectivity manager's active
 * network, reports Wi-Fi signal level or mobile subtype, and returns NoConnection when nothing is
 * connected.
 */
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Allaren.Framework.Attributes;
using TalteZa.Device;
using TalteZa.Device.Helpers;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// The device's network for the statistics: the kind of the active network (Wi-Fi or mobile, none when not connected),
    /// the Wi-Fi signal's level (0..4) and whether the connection is fast.
    /// </summary>
    [VendoDependencyExport(typeof(INetworkConnectionHelper))]
    public class NetworkConnectionHelper : INetworkConnectionHelper
    {
        /// <summary>
        /// Five levels make CalculateSignalLevel return 0 through 4.
        /// </summary>
        private const int SignalLevels = 5;

        public NetworkConnectionInfo GetCurrentNetworkInfo()
        {
            var context = VendoXamAndroidApp.Context;
            var network = ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
            // This default is what gets returned when there is no active network or it is not
            // connected. Other connected types, such as Ethernet, also keep it, because the switch
            // has no case for them.
            var info = new NetworkConnectionInfo { ConnectionType = ConnectionTypes.NoConnection };
            if (network == null || !network.IsConnected)
                return info;

            switch (network.Type)
            {
                case ConnectivityType.Wifi:
                    var wifi = (WifiManager)context.GetSystemService(Context.WifiService);
                    info.ConnectionType = ConnectionTypes.Wifi;
                    info.SignalStrength = WifiManager.CalculateSignalLevel(wifi.ConnectionInfo.Rssi, SignalLevels);
                    // Wi-Fi always counts as fast. Mobile leaves IsConnectionFast at its default.
                    info.IsConnectionFast = true;
                    break;

                case ConnectivityType.Mobile:
                    info.ConnectionType = ConnectionTypes.Mobile;
                    // The subtype name reports the mobile technology, for example LTE.
                    info.MobileConnectionType = network.SubtypeName;
                    break;
            }

            return info;
        }
    }
}
