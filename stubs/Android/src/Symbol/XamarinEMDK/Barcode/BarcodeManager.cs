// Stands in for Symbol.XamarinEMDK.Barcode.BarcodeManager (Symbol.XamarinEMDK): the scanners of the device.
using System.Collections.Generic;

namespace Symbol.XamarinEMDK.Barcode;

public class BarcodeManager : Java.Lang.Object
{
    public IList<ScannerInfo> SupportedDevicesInfo { get; } = new List<ScannerInfo> { new ScannerInfo("Internal Imager", true) };

    public Scanner GetDevice(ScannerInfo scannerInfo) => new Scanner(scannerInfo);
}
