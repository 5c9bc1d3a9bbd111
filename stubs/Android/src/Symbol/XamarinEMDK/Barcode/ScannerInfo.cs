// Stands in for Symbol.XamarinEMDK.Barcode.ScannerInfo (Symbol.XamarinEMDK).
namespace Symbol.XamarinEMDK.Barcode;

public class ScannerInfo : Java.Lang.Object
{
    /// <summary>
    /// This lacks the EMDK's device and connection types.
    /// </summary>
    internal ScannerInfo(string friendlyName, bool isDefaultScanner)
    {
        FriendlyName = friendlyName;
        IsDefaultScanner = isDefaultScanner;
    }

    public string FriendlyName { get; }
    public bool IsDefaultScanner { get; }
}
