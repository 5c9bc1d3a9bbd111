/*
 * Plain data describing one Bluetooth device by name, address and IsBounded flag.
 */
using System.ComponentModel.DataAnnotations;

namespace TalteZa.Device
{
    public class BluetoothDeviceInfo
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public bool IsBounded { get; set; }
    }
}
