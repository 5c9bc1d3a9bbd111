namespace Allaren.Helpers
{
    /// <summary>
    /// The barcode symbologies the phone's camera scanner reads (PhoneScanner maps them to ZXing's formats).
    /// </summary>
    public enum BarcodeReaders
    {
        All1D,
        All2D,
        Codabar,
        Code39,
        Code93,
        Code128,
        DataMatrix,
        Ean8,
        Ean13,
        Imb,
        Itf,
        MaxiCode,
        Msi,
        PDF417,
        Plessey,
        QR,
        RSS14,
        RSSExpanded,
        Upca,
        Upce,
        UpcEan
    }
}
