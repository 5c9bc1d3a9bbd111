// Stands in for Symbol.XamarinEMDK.Barcode.Scanner (Symbol.XamarinEMDK): Enable reports Idle; Read waits for a code;
// a code the host scans (Android.Hosting.Host.Scan) reaches every enabled scanner with a read pending as Data, after
// which it reports Idle again, as the EMDK does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Symbol.XamarinEMDK.Barcode;

public class Scanner : Java.Lang.Object
{
    private static readonly List<Scanner> s_scanners = new();
    private ScannerConfig _config = new();

    internal Scanner(ScannerInfo info)
    {
        Info = info;
    }

    public event EventHandler<DataEventArgs> Data;
    public event EventHandler<StatusEventArgs> Status;

    public ScannerInfo Info { get; }
    public bool IsEnabled { get; private set; }
    public bool IsReadPending { get; private set; }

    public void Enable()
    {
        lock (s_scanners)
        {
            if (!s_scanners.Contains(this))
                s_scanners.Add(this);
        }
        IsEnabled = true;
        RaiseStatus(StatusData.ScannerStates.Idle);
    }

    public void Disable()
    {
        IsEnabled = false;
        IsReadPending = false;
        RaiseStatus(StatusData.ScannerStates.Disabled);
    }

    public void Read()
    {
        if (!IsEnabled)
            throw new ScannerException("Scanner is not enabled.");
        IsReadPending = true;
        RaiseStatus(StatusData.ScannerStates.Waiting);
    }

    public void CancelRead() => IsReadPending = false;

    public void Release()
    {
        IsEnabled = false;
        IsReadPending = false;
        lock (s_scanners)
            s_scanners.Remove(this);
    }

    public ScannerConfig GetConfig() => _config;

    /// <summary>
    /// The config is only stored; unlike on the device, turning off the I2of5 decoder does not
    /// change which codes are delivered.
    /// </summary>
    public void SetConfig(ScannerConfig config) => _config = config;

    internal static void DeliverScan(string code)
    {
        List<Scanner> scanners;
        lock (s_scanners)
            scanners = s_scanners.Where(s => s.IsEnabled && s.IsReadPending).ToList();
        foreach (var scanner in scanners)
        {
            scanner.IsReadPending = false;
            scanner.Data?.Invoke(scanner, new DataEventArgs(new ScanDataCollection(ScannerResults.Success, code)));
            // Status goes straight from Waiting to Idle; the Scanning state that the EMDK reports
            // while decoding is never raised here.
            scanner.RaiseStatus(StatusData.ScannerStates.Idle);
        }
    }

    private void RaiseStatus(StatusData.ScannerStates state) => Status?.Invoke(this, new StatusEventArgs(new StatusData(state)));

    public class DataEventArgs : EventArgs
    {
        public DataEventArgs(ScanDataCollection p0)
        {
            P0 = p0;
        }

        public ScanDataCollection P0 { get; }
    }

    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(StatusData p0)
        {
            P0 = p0;
        }

        public StatusData P0 { get; }
    }
}
