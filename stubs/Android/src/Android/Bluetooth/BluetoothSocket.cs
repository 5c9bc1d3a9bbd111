// Stands in for Android.Bluetooth.BluetoothSocket (Mono.Android): a connected RFCOMM socket. The host's devices are
// stand-ins: what the app writes to a device is appended to $HOME/printers/<address>.bin, where a user reads it.
using System;
using System.IO;

namespace Android.Bluetooth;

public sealed class BluetoothSocket : Java.Lang.Object
{
    private readonly BluetoothDevice _device;
    private FileStream _output;

    internal BluetoothSocket(BluetoothDevice device) => _device = device;


    public Stream OutputStream => _output ?? throw new IOException("socket not connected");

    public void Connect()
    {
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "printers");
        Directory.CreateDirectory(folder);
        _output ??= new FileStream(Path.Combine(folder, _device.Address.Replace(':', '-') + ".bin"), FileMode.Append, FileAccess.Write);
    }

    public void Close()
    {
        _output?.Dispose();
        _output = null;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            Close();
        base.Dispose(disposing);
    }
}
