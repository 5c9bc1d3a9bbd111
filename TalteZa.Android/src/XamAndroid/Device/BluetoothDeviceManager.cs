/*
 * Lists Bluetooth devices for a search. StartSearching empties the list, adds the adapter's paired
 * devices when asked to and when an adapter exists, starts discovery and raises
 * DiscoveredDevicesChanged. StopSearching cancels discovery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using TalteZa.Device;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// A Bluetooth device search: the paired devices (when asked for) and the adapter's discovery.
	/// </summary>
	public class BluetoothDeviceManager : IBluetoothDeviceManager
	{
		private readonly List<BluetoothDeviceInfo> _devices = new List<BluetoothDeviceInfo>();

		public event EventHandler DiscoveredDevicesChanged;

		/// <summary>
		/// Returns a copy, so callers cannot change the list.
		/// </summary>
		public IList<BluetoothDeviceInfo> DiscoveredDevices => _devices.ToList();

		public bool Searching { get; private set; }

		public void StartSearching(bool includeBoundedDevices = true)
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			_devices.Clear();
			if (includeBoundedDevices && adapter != null)
				_devices.AddRange(adapter.BondedDevices.Select(x => new BluetoothDeviceInfo { Name = x.Name, Address = x.Address, IsBounded = true }));
			// False when the device has no adapter or discovery fails to start.
			Searching = adapter?.StartDiscovery() == true;
			DiscoveredDevicesChanged?.Invoke(this, EventArgs.Empty);
		}

		public void StopSearching()
		{
			BluetoothAdapter.DefaultAdapter?.CancelDiscovery();
			Searching = false;
		}
	}
}
