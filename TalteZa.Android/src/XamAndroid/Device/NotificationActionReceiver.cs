using Android.Content;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// Gets the intent that a tap on a notification of <see cref="NotificationsService"/> sends.
	/// </summary>
	[BroadcastReceiver(Exported = false)]
	public class NotificationActionReceiver : BroadcastReceiver
	{
		public const string TagExtra = "NotificationTag";
		public const string IdExtra = "NotificationId";

		public override void OnReceive(Context context, Intent intent)
		{
			NotificationsService.OnClick(intent.GetStringExtra(TagExtra), intent.GetStringExtra(IdExtra));
		}
	}
}
