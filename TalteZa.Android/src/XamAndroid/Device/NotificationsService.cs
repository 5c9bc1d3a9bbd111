/*
 * Posts status-bar notifications and runs their Click actions. Show stores the options' actions
 * under a tag|id key and gives the notification a broadcast intent that carries the tag and id.
 * When the notification is tapped, NotificationActionReceiver calls OnClick, which rebuilds the
 * key from those extras and invokes the first Click action found.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Framework;
using Android.App;
using Android.Content;
using TalteZa.Android;
using TalteZa.Device;

namespace TalteZa.XamAndroid.Device
{
	/// <summary>
	/// Posts the app's notifications in the status bar. A tap on one sends its <see cref="NotificationActionReceiver"/>
	/// intent, which runs the notification's Click action.
	/// </summary>
	[VendoDependencyExport(typeof(INotificationsService))]
	public class NotificationsService : INotificationsService
	{
		private static readonly Dictionary<string, IList<NotificationAction>> s_actions = new Dictionary<string, IList<NotificationAction>>();

		private static NotificationManager Manager => (NotificationManager) VendoXamAndroidApp.Context.GetSystemService(Context.NotificationService);

		/// <summary>
		/// Key(null, 5) gives "|5", the same string that OnClick builds from a null tag extra and
		/// the id extra "5".
		/// </summary>
		private static string Key(string tag, object id) => $"{tag}|{id}";

		public void Show(string tag, object id, string title, string content, NotificationOptions options = null)
		{
			var context = VendoXamAndroidApp.Context;
			var intent = new Intent(context, typeof(NotificationActionReceiver));
			intent.PutExtra(NotificationActionReceiver.TagExtra, tag);
			intent.PutExtra(NotificationActionReceiver.IdExtra, id.ToString());
			lock (s_actions)
				s_actions[Key(tag, id)] = options?.Actions;

			// Using the key's hash as the request code keeps the PendingIntents of different
			// notifications apart, and UpdateCurrent refreshes the extras of an existing one.
			var notification = new Notification.Builder(context)
				.SetContentTitle(title)
				.SetContentText(content)
				.SetContentIntent(PendingIntent.GetBroadcast(context, Key(tag, id).GetHashCode(), intent, PendingIntentFlags.UpdateCurrent))
				.SetAutoCancel(true)
				.Build();
			// id must be a boxed int; any other type fails the unboxing cast.
			Manager.Notify(tag, (int) id, notification);
		}

		public void Close(string tag, object id)
		{
			lock (s_actions)
				s_actions.Remove(Key(tag, id));
			Manager.Cancel(tag, (int) id);
		}

		public void Close(object id)
		{
			Close(null, id);
		}

		/// <summary>Runs the Click action of the notification that the user tapped.</summary>
		internal static void OnClick(string tag, string id)
		{
			IList<NotificationAction> actions;
			lock (s_actions)
				s_actions.TryGetValue(Key(tag, id), out actions);
			var action = actions?.FirstOrDefault(x => x.Type == NotificationActionType.Click);
			// The id extra was written with ToString, so int.Parse reads back the same int.
			action?.Delegate?.Invoke(new NotificationActionArgs(tag, int.Parse(id), action.Title, NotificationActionType.Click));
		}
	}
}
