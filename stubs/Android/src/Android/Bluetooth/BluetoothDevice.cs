// Stands in for Android.Bluetooth.BluetoothDevice (Mono.Android): the broadcast action of a found device, a device's name
// and address, and the RFCOMM socket to one of its services.
namespace Android.Bluetooth;

public sealed class BluetoothDevice : Java.Lang.Object
{
    public const string ActionFound = "android.bluetooth.device.action.FOUND";

    // The paired receipt printer of the host (its socket writes to $HOME/printers/<address>.bin).
    internal static readonly BluetoothDevice PrinterStandIn = new BluetoothDevice("00:11:22:33:44:55", "Printer stand-in");

    internal BluetoothDevice(string address, string name)
    {
        Address = address;
        Name = name;
    }

    public string Address { get; }
    public string Name { get; }

    public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
}
