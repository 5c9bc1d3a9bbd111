/*
 * Contract that returns information about the current network connection.
 */
using TalteZa.Device.Helpers;

namespace TalteZa.Device
{
    public interface INetworkConnectionHelper
    {
        NetworkConnectionInfo GetCurrentNetworkInfo();
    }
}
