// Stands in for Honeywell.AIDC.CrossPlatform.BarcodeReader (Honeywell AIDC SDK): the device's scanner. Once opened and
// enabled, a code the host scans (Android.Hosting.Host.Scan) raises BarcodeDataReady.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Honeywell.AIDC.CrossPlatform;

public class BarcodeReader : IDisposable
{
    private static readonly List<BarcodeReader> s_readers = new();

    public event EventHandler<BarcodeDataArgs> BarcodeDataReady;

    public bool IsReaderOpened { get; private set; }
    public bool IsEnabled { get; private set; }
    public Dictionary<string, object> Settings { get; } = new();
    public BarcodeReaderSettingKeys SettingKeys { get; } = new BarcodeReaderSettingKeys();

    public Task OpenAsync()
    {
        IsReaderOpened = true;
        lock (s_readers)
        {
            if (!s_readers.Contains(this))
                s_readers.Add(this);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// This only records the values in Settings; the SDK applies them to the scanner, but here no
    /// setting changes what a scan delivers.
    /// </summary>
    public Task SetAsync(Dictionary<string, object> settings)
    {
        foreach (var setting in settings)
            Settings[setting.Key] = setting.Value;
        return Task.CompletedTask;
    }

    public Task EnableAsync(bool enable)
    {
        IsEnabled = enable && IsReaderOpened;
        return Task.CompletedTask;
    }

    public Task CloseAsync()
    {
        IsReaderOpened = false;
        IsEnabled = false;
        lock (s_readers)
            s_readers.Remove(this);
        return Task.CompletedTask;
    }

    public void Dispose() => CloseAsync();

    internal static void DeliverScan(string code)
    {
        List<BarcodeReader> readers;
        lock (s_readers)
            readers = s_readers.Where(r => r.IsEnabled).ToList();
        foreach (var reader in readers)
            reader.BarcodeDataReady?.Invoke(reader, new BarcodeDataArgs(code));
    }
}
