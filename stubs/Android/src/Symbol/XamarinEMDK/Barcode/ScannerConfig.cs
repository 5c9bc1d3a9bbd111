// Stands in for Symbol.XamarinEMDK.Barcode.ScannerConfig (Symbol.XamarinEMDK): only the Interleaved 2 of 5 decoder switch.
namespace Symbol.XamarinEMDK.Barcode;

public class ScannerConfig : Java.Lang.Object
{
    public DecoderParameters DecoderParams { get; } = new DecoderParameters();

    public sealed class DecoderParameters : Java.Lang.Object
    {
        public Decoder I2of5 { get; } = new Decoder();
    }

    public sealed class Decoder : Java.Lang.Object
    {
        public bool Enabled { get; set; }
    }
}
