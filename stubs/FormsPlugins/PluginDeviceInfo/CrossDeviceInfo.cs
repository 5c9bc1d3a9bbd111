// Stand-in for Plugin.DeviceInfo (not served by any package registry): the entry point the app calls.
// The host may set Current to describe another device.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        private static readonly Lazy<IDeviceInfo> Default = new Lazy<IDeviceInfo>(() => new DeviceInfoImplementation());
        private static IDeviceInfo _current;

        public static IDeviceInfo Current
        {
            get => _current ?? Default.Value;
            set => _current = value;
        }
    }
}
