// Stands in for Android.Bluetooth.BluetoothDevice (Mono.Android): only the broadcast action of a found device.
namespace Android.Bluetooth;

public sealed class BluetoothDevice : Java.Lang.Object
{
    public const string ActionFound = "android.bluetooth.device.action.FOUND";
}
