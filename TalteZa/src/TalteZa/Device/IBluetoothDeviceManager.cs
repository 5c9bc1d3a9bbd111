/*
 * Bluetooth device discovery contract: start and stop a search, a Searching flag, the discovered
 * devices and an event for their changes.
 */
using System;
using System.Collections.Generic;

namespace TalteZa.Device
{
    public interface IBluetoothDeviceManager
    {
        event EventHandler DiscoveredDevicesChanged;
        IList<BluetoothDeviceInfo> DiscoveredDevices { get; }
        bool Searching { get; }
        void StartSearching(bool includeBoundedDevices = true);
        void StopSearching();
    }
}
