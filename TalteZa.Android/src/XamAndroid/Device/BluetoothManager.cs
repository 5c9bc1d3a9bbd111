using Android.Bluetooth;
using Allaren.Framework;
using TalteZa.Device;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// The device's Bluetooth radio (the default adapter): whether it is on, and turning it on.
	/// </summary>
	[VendoDependencyExport(typeof(IBluetoothManager))]
	public class BluetoothManager : IBluetoothManager
	{
		public bool IsEnabled => BluetoothAdapter.DefaultAdapter?.IsEnabled == true;

		public void Enable()
		{
			BluetoothAdapter.DefaultAdapter?.Enable();
		}
	}
}
