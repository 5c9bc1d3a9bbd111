// Stands in for Symbol.XamarinEMDK.EMDKManager (Symbol.XamarinEMDK, Zebra devices): gives the feature managers; here
// the barcode manager, with one default scanner. A host that plays a Zebra device creates one and hands it to the
// activity's IEMDKListener.OnOpened.
namespace Symbol.XamarinEMDK;

public class EMDKManager : Java.Lang.Object
{
    private Barcode.BarcodeManager _barcodeManager;

    public Java.Lang.Object GetInstance(FEATURE_TYPE featureType)
        => featureType == FEATURE_TYPE.Barcode ? _barcodeManager ??= new Barcode.BarcodeManager() : null;

    public sealed class FEATURE_TYPE : Java.Lang.Object
    {
        public static readonly FEATURE_TYPE Barcode = new();
    }

    public interface IEMDKListener
    {
        void OnOpened(EMDKManager emdkManager);
        void OnClosed();
    }
}
