// Stands in for Symbol.XamarinEMDK.Barcode.ScannerException (Symbol.XamarinEMDK).
namespace Symbol.XamarinEMDK.Barcode;

public class ScannerException : Java.Lang.Throwable
{
    public ScannerException(string message) : base(message)
    {
    }
}
