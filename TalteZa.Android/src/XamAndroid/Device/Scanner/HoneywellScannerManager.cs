/*
 * Drives a Honeywell reader: it is created lazily and forwards non-empty scan data as
 * BarcodeScanned. Start opens it once with EAN-8 and EAN-13 check digits transmitted, then enables
 * scanning; Stop disables it, and disposing closes it first.
 */
using Honeywell.AIDC.CrossPlatform;

namespace TalteZa.XamAndroid.Device.Scanner
{
	public class HoneywellScannerManager : AndroidBarcodeScanService
	{
		private BarcodeReader _reader;

		public BarcodeReader Reader
		{
			get
			{
				if (_reader == null)
				{
					_reader = new BarcodeReader();
					_reader.BarcodeDataReady += Reader_BarcodeDataReady;
				}
				return _reader;
			}
		}

		private void Reader_BarcodeDataReady(object sender, BarcodeDataArgs e)
		{
			if (!string.IsNullOrEmpty(e.Data))
				InvokeScannerDataReceived(e.Data);
		}

		public override async void Start()
		{
			if (!Reader.IsReaderOpened)
			{
				await Reader.OpenAsync();
				await Reader.SetAsync(new System.Collections.Generic.Dictionary<string, object>()
				{
					{ Reader.SettingKeys.Ean8CheckDigitTransmitEnabled, true },
					{ Reader.SettingKeys.Ean13CheckDigitTransmitEnabled, true }
				});
			}

			await Reader.EnableAsync(true);
		}

		public override async void Stop()
		{
			await Reader.EnableAsync(false);
		}

		protected override void Dispose(bool disposing)
		{
			var reader = _reader;
			if (reader == null)
				return;

			// The reader is disposed only after CloseAsync completes; if Reader was never read,
			// there is nothing to close.
			reader.CloseAsync().ContinueWith(t => reader.Dispose());
		}
	}
}
