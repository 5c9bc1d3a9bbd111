/*
 * Factory contract whose Create returns an IBluetoothDeviceManager.
 */
namespace TalteZa.Device
{
    public interface IBluetoothDeviceManagerProvider
    {
        IBluetoothDeviceManager Create();
    }
}
