/*
 * Contract that reports whether Bluetooth is enabled and can enable it.
 */
namespace TalteZa.Device
{
    public interface IBluetoothManager
    {
        bool IsEnabled { get; }
        void Enable();
    }
}
