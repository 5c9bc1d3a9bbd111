// Stand-in for Plugin.DeviceInfo (not served by any package registry): the device this process runs on.
// The app runs as an Android app on the Android stand-in, so the platform is Android; the name is the machine's,
// the manufacturer the one the machine's firmware reports (where it can be read), else "unknown".
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public class DeviceInfoImplementation : IDeviceInfo
    {
        private const string VendorFile = "/sys/class/dmi/id/sys_vendor";

        public DeviceInfoImplementation()
        {
            DeviceName = Environment.MachineName;
            Manufacturer = ReadManufacturer();
        }

        public string DeviceName { get; }

        public string Manufacturer { get; }

        public DevicePlatform Platform => DevicePlatform.Android;

        private static string ReadManufacturer()
        {
            try
            {
                if (File.Exists(VendorFile))
                {
                    var vendor = File.ReadAllText(VendorFile).Trim();
                    if (vendor.Length > 0)
                        return vendor;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return "unknown";
        }
    }
}
