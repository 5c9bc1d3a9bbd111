// Stands in for Symbol.XamarinEMDK.Barcode.ScanDataCollection (Symbol.XamarinEMDK): the result of one read.
using System.Collections.Generic;

namespace Symbol.XamarinEMDK.Barcode;

public class ScanDataCollection : Java.Lang.Object
{
    private readonly List<ScanData> _data = new();

    /// <summary>
    /// This always holds exactly one ScanData; the EMDK can return several per read.
    /// </summary>
    internal ScanDataCollection(ScannerResults result, string code)
    {
        Result = result;
        _data.Add(new ScanData(code));
    }

    public ScannerResults Result { get; }

    public IList<ScanData> GetScanData() => _data;

    public class ScanData : Java.Lang.Object
    {
        internal ScanData(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }
}
