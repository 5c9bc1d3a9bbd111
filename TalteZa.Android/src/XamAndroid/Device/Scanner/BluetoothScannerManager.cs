/*
 * Scanner service whose Start and Stop do nothing; input can still arrive through SendKey.
 */
namespace TalteZa.XamAndroid.Device.Scanner
{
	public class BluetoothScannerManager : AndroidBarcodeScanService
	{
		public override void Start()
		{
		}

		public override void Stop()
		{
		}
	}
}
