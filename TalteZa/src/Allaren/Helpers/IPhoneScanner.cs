using System;
using System.Threading.Tasks;

namespace Allaren.Helpers
{
    /// <summary>
    /// The phone's camera barcode scanner (PhoneScanner), handed out by VendoDependencyManager.
    /// </summary>
    public interface IPhoneScanner
    {
        bool IsScanning { get; }

        Task<BarcodeScanResult[]> Scan(bool skipCheckingPermissions = false, BarcodeReaders[] barcodeFormats = null);

        Task Scan(Func<BarcodeScanResult[], Task<bool>> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false, BarcodeReaders[] barcodeFormats = null);
    }
}
