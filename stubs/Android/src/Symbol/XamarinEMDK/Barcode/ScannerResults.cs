// Stands in for Symbol.XamarinEMDK.Barcode.ScannerResults (Symbol.XamarinEMDK).
namespace Symbol.XamarinEMDK.Barcode;

/// <summary>
/// Only two of the EMDK's results exist here.
/// </summary>
public sealed class ScannerResults : Java.Lang.Object
{
    public static readonly ScannerResults Success = new();
    public static readonly ScannerResults Failure = new();
}
