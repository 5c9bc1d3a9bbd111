namespace Allaren.Helpers
{
    /// <summary>
    /// One code the scanner read: its text and its symbology.
    /// </summary>
    public class BarcodeScanResult
    {
        public BarcodeScanResult(string text, BarcodeReaders format)
        {
            Text = text;
            Format = format;
        }

        public string Text { get; }

        public BarcodeReaders Format { get; }

        public override string ToString() => Text;
    }
}
