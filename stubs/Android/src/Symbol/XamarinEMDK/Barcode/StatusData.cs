// Stands in for Symbol.XamarinEMDK.Barcode.StatusData (Symbol.XamarinEMDK): a scanner's state.
namespace Symbol.XamarinEMDK.Barcode;

public class StatusData : Java.Lang.Object
{
    internal StatusData(ScannerStates state)
    {
        State = state;
    }

    public ScannerStates State { get; }

    /// <summary>
    /// The EMDK also has an Error state, which is missing here.
    /// </summary>
    public sealed class ScannerStates : Java.Lang.Object
    {
        public static readonly ScannerStates Idle = new("IDLE");
        public static readonly ScannerStates Waiting = new("WAITING");
        public static readonly ScannerStates Scanning = new("SCANNING");
        public static readonly ScannerStates Disabled = new("DISABLED");

        private readonly string _name;

        private ScannerStates(string name)
        {
            _name = name;
        }

        public override string ToString() => _name;
    }
}
