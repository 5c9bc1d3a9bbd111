using Android.Bluetooth;
using Allaren.Framework;
using Java.Util;
using TalteZa.Entities;
using TalteZa.Printing;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// Sends print data to a Bluetooth printer (the printer's Address): an RFCOMM socket to its serial port service.
	/// </summary>
	[VendoDependencyExport(typeof(IPrinterBluetoothAdapter))]
	public class PrinterBluetoothAdapter : IPrinterBluetoothAdapter
	{
		// The serial port profile (SPP) that Bluetooth receipt printers offer.
		private static readonly UUID s_serialPortProfile = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

		public Printer Printer { get; set; }

		public void SendData(byte[] data)
		{
			var device = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(Printer.Address);
			using (var socket = device.CreateRfcommSocketToServiceRecord(s_serialPortProfile))
			{
				socket.Connect();
				socket.OutputStream.Write(data, 0, data.Length);
				socket.OutputStream.Flush();
				socket.Close();
			}
		}
	}
}
