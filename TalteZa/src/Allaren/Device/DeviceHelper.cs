using System.Net.NetworkInformation;
using Allaren.Framework.Attributes;

namespace Allaren.Device
{
    /// <summary>
    /// The device helper of a platform that exports no other: the network is available when any network interface is up.
    /// </summary>
    [VendoDependencyExport(typeof(IDeviceHelper))]
    public class DeviceHelper : IDeviceHelper
    {
        public bool IsNetworkAvailable() => NetworkInterface.GetIsNetworkAvailable();
    }
}
