// Stand-in for Plugin.DeviceInfo (not served by any package registry): what the app reads about the device.
namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string DeviceName { get; }

        string Manufacturer { get; }

        DevicePlatform Platform { get; }
    }
}
