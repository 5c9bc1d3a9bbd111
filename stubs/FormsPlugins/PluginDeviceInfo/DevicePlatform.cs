// Stand-in for Plugin.DeviceInfo (not served by any package registry): the operating system family.
// (Named so that it does not clash with ZXing's Platform class in files that import both namespaces.)
namespace Plugin.DeviceInfo.Abstractions
{
    public enum DevicePlatform
    {
        Unknown,
        Android,
        iOS,
        Windows
    }
}
