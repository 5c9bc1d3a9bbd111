// Stands in for Android.Bluetooth.BluetoothAdapter (Mono.Android): the device's Bluetooth radio. It is on and has one
// paired device, the printer stand-in (BluetoothDevice.PrinterStandIn), whose socket writes what it receives to a file.
using System.Collections.Generic;

namespace Android.Bluetooth;

public sealed class BluetoothAdapter : Java.Lang.Object
{
    public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

    public bool IsEnabled { get; private set; } = true;
    public bool IsDiscovering { get; private set; }

    public ICollection<BluetoothDevice> BondedDevices => new[] { BluetoothDevice.PrinterStandIn };

    public bool Enable() => IsEnabled = true;

    public bool StartDiscovery() => IsDiscovering = IsEnabled;

    public bool CancelDiscovery()
    {
        IsDiscovering = false;
        return true;
    }

    public BluetoothDevice GetRemoteDevice(string address) => new BluetoothDevice(address, address == BluetoothDevice.PrinterStandIn.Address ? BluetoothDevice.PrinterStandIn.Name : null);
}
