using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Telephony;
using TalteZa.Android;
using TalteZa.Device.PhoneCallListeners;
using TalteZa.Device.PhoneCallReceivers;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// Gets the device's phone-state broadcasts (ringing, off hook, idle), makes of them the changes of a call
	/// (<see cref="PhoneCallEventType"/>) and hands each to the phone-call listeners that take it.
	/// </summary>
	[BroadcastReceiver(Exported = true)]
	[IntentFilter(new[] { "android.intent.action.PHONE_STATE" })]
	public class PhoneCallReceiver : BroadcastReceiver
	{
		private static readonly IPhoneCallsListener[] s_listeners =
		{
			new RecognizeCallerPhoneListener(),
			new AddContactPhoneListener(),
			new AddEventPhoneListener()
		};

		// Android makes a new receiver for each broadcast: the call's course is kept between them
		private static string s_lastState = TelephonyManager.ExtraStateIdle;
		private static bool s_incoming;
		private static DateTime s_startDate;
		private static string s_number;
		private static Task s_handled = Task.CompletedTask;

		public override void OnReceive(Context context, Intent intent)
		{
			var state = intent.GetStringExtra(TelephonyManager.ExtraState);
			var number = intent.GetStringExtra(TelephonyManager.ExtraIncomingNumber);
			PhoneCallEventType? type = null;

			lock (s_listeners)
			{
				if (state == s_lastState)
					return;

				if (state == TelephonyManager.ExtraStateRinging)
				{
					s_incoming = true;
					s_startDate = DateTime.Now;
					s_number = number;
					type = PhoneCallEventType.IncomingCallStarted;
				}
				else if (state == TelephonyManager.ExtraStateOffhook)
				{
					s_startDate = DateTime.Now;
					if (s_lastState == TelephonyManager.ExtraStateRinging)
						type = PhoneCallEventType.IncomingCallAnswered;
					else
					{
						s_incoming = false;
						s_number = number ?? s_number;
						type = PhoneCallEventType.OutgoingCallStarted;
					}
				}
				else if (state == TelephonyManager.ExtraStateIdle)
				{
					if (s_lastState == TelephonyManager.ExtraStateRinging)
						type = PhoneCallEventType.MissedCall;
					else
						type = s_incoming ? PhoneCallEventType.IncomingCallEnded : PhoneCallEventType.OutgoingCallEnded;
				}

				s_lastState = state;
			}

			if (type == null)
				return;

			var args = new PhoneCallEventArgs
			{
				Type = type.Value,
				Number = s_number,
				NormalizedNumber = s_number == null ? null : new string(s_number.Where(char.IsDigit).ToArray()),
				StartDate = s_startDate,
				EndDate = DateTime.Now
			};

			if (!Xamarin.Forms.Forms.IsInitialized)
				Xamarin.Forms.Forms.Init(context, new global::Android.OS.Bundle());
			VendoXamAndroidApp.InitializeAppForService();

			// the listeners take a call's changes in the order they came (the ringing's notification before the answer closes it)
			lock (s_listeners)
				s_handled = s_handled.ContinueWith(_ => OnCallStateChanged(args), TaskScheduler.Default).Unwrap();
		}

		internal static async Task OnCallStateChanged(PhoneCallEventArgs args)
		{
			foreach (var listener in s_listeners)
			{
				try
				{
					if (await listener.IsAvailable(args))
						await listener.OnCallStateChanged(args);
				}
				catch (Exception e)
				{
					System.Diagnostics.Debug.WriteLine($"{listener.GetType().Name}: {e}");
				}
			}
		}
	}
}
