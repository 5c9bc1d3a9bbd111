/*
 * Receives Sunmi scanner broadcasts: Start sends a settings broadcast once per instance and
 * registers a receiver that turns each intent's "data" extra into a BarcodeScanned event; Stop
 * unregisters it, so Start must come before Stop.
 */
using Android.Content;
using System;
using Allaren.Utils;

namespace TalteZa.XamAndroid.Device.Scanner
{
	public class SunmiBarcodeScanner : AndroidBarcodeScanService
	{
		public class SunmiCollectorReceiver : BroadcastReceiver
		{
			private readonly SunmiBarcodeScanner _manager;
			public SunmiCollectorReceiver(SunmiBarcodeScanner manager)
			{
				VendoGuard.ArgumentNotNull(manager, nameof(manager));

				_manager = manager;
			}

			public override void OnReceive(Context context, Intent intent)
			{
				var data = intent.GetStringExtra("data");
				if (string.IsNullOrEmpty(data))
					return;

				// Group separators become '|' and trailing whitespace is dropped, e.g.
				// "01A<GS>10B\r" becomes "01A|10B".
				var specialChar = (char)29; /* Group separator (GS) */
				data = data.Replace(specialChar, '|').TrimEnd();
				
				_manager.InvokeScannerDataReceived(data);
			}
		}

		private bool _initialized;
		private readonly Context m_context;
		private readonly SunmiCollectorReceiver m_collectorReceiver;

		public SunmiBarcodeScanner(Context context)
		{
			VendoGuard.ArgumentNotNull(context, nameof(context));
			m_context = context;
			m_collectorReceiver = new SunmiCollectorReceiver(this);
		}

		public override void Start()
		{
			Initialize();
			m_context.RegisterReceiver(m_collectorReceiver, new IntentFilter("com.sunmi.scanner.ACTION_DATA_CODE_RECEIVED"));
		}
		public override void Stop()
		{
			// Android throws if the receiver is not registered, so Stop without a prior Start
			// fails.
			m_context.UnregisterReceiver(m_collectorReceiver);
		}

		private void Initialize()
		{
			if (_initialized)
				return;

			var intent = new Intent();
			intent.SetAction("com.sunmi.scanner.ACTION_BAR_DEVICES_SETTING");
			m_context.SendBroadcast(intent);
			_initialized = true;
		}
	}
}
