using Allaren.Framework;
using TalteZa.Device;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// Makes the Bluetooth device search of a devices list (<see cref="BluetoothDeviceManager"/>).
	/// </summary>
	[VendoDependencyExport(typeof(IBluetoothDeviceManagerProvider))]
	public class BluetoothDeviceManagerProvider : IBluetoothDeviceManagerProvider
	{
		public IBluetoothDeviceManager Create() => new BluetoothDeviceManager();
	}
}
