/*
 * Base class for barcode scanner services: subclasses push decoded codes through
 * InvokeScannerDataReceived, which raises BarcodeScanned, and SendKey assembles keyboard-style
 * input into codes.
 */
using System;
using System.Collections.Generic;
using Vendo.Services;

namespace TalteZa.XamAndroid.Device.Scanner
{
	public abstract class AndroidBarcodeScanService : IBarcodeScanService, IDisposable
	{
		public virtual void Start(object scanner)
		{
			throw new NotImplementedException();
		}
		public abstract void Start();
		public abstract void Stop();

		public event EventHandler AvailableScannersChanged;
		public event EventHandler<string> BarcodeScanned;

		/// <summary>
		/// By default each read returns a new empty list; subclasses that list scanners override
		/// it.
		/// </summary>
		public virtual IList<(object Scanner, string Name, bool IsAvailable, string Desc)> AvailableScanners => new List<(object Scanner, string Name, bool IsAvailable, string Desc)>();

		public void InvokeScannerDataReceived(string data)
		{
			BarcodeScanned?.Invoke(this, data);
		}

		private string m_keys;

		/// <summary>
		/// A key that a keyboard-wedge scanner typed (MainActivity.OnKeyDown): the keys up to Enter make one code.
		/// </summary>
		public virtual void SendKey(string key)
		{
			// Keys accumulate until a lone "\n"; e.g. "4","2","\n" raises BarcodeScanned with "42"
			// and clears the buffer, while Enter on an empty buffer raises nothing.
			if (key != "\n")
			{
				m_keys += key;
				return;
			}

			var code = m_keys;
			m_keys = null;
			if (!string.IsNullOrEmpty(code))
				InvokeScannerDataReceived(code);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}
		protected virtual void Dispose(bool disposing)
		{
		}

		protected void OnAvailableScannersChanged() => AvailableScannersChanged?.Invoke(this, EventArgs.Empty);
	}
}
