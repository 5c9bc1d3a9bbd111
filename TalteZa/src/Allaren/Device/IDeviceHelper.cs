namespace Allaren.Device
{
    /// <summary>
    /// The device's state as the app's data access asks it (VendoDependencyManager.Get&lt;IDeviceHelper&gt;()).
    /// </summary>
    public interface IDeviceHelper
    {
        bool IsNetworkAvailable();
    }
}
