// Stands in for Honeywell.AIDC.CrossPlatform.BarcodeDataArgs (Honeywell AIDC SDK): a scanned code.
using System;

namespace Honeywell.AIDC.CrossPlatform;

public class BarcodeDataArgs : EventArgs
{
    public BarcodeDataArgs(string data)
    {
        Data = data;
        TimeStamp = DateTime.Now;
    }

    public string Data { get; }
    public DateTime TimeStamp { get; }
}
