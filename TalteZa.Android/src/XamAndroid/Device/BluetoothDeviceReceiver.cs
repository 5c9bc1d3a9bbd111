using System;
using Android.Content;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// Hears the Bluetooth devices that discovery finds (BluetoothDevice.ActionFound) while the main activity runs.
	/// </summary>
	public class BluetoothDeviceReceiver : BroadcastReceiver
	{
		public event EventHandler<Intent> DeviceFound;

		public override void OnReceive(Context context, Intent intent)
		{
			DeviceFound?.Invoke(this, intent);
		}
	}
}
