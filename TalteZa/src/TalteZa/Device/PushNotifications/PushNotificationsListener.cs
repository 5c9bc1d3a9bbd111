using System;
using Allaren.Framework;
using Allaren.Modules.Profiles.Logic;
using TalteZa.Device.Helpers;

namespace TalteZa.Device.PushNotifications
{
    /// <summary>
    /// Shows a push notification that the device received; when its data holds a link (the StartupLink key, the name
    /// the app gives a link it is started with), a tap on the notification starts the app with that link, in the
    /// message's StartupProfile or else the current profile.
    /// </summary>
    [VendoDependencyExport(typeof(IPushNotificationsListener))]
    public class PushNotificationsListener : IPushNotificationsListener
    {
        public void OnReceive(PushNotificationArgs args)
        {
            var builder = NotificationsHelper.Default.Build(args.Title, args.Body);
            if (args.Data.TryGetValue(AppContext.StartupLinkString, out var link) && !string.IsNullOrEmpty(link))
            {
                if (!args.Data.TryGetValue(AppContext.StartupProfileString, out var profile))
                    profile = ProfileManager.Instance.Profile?.Id.ToString();
                builder.AddAction(b => b.Type(NotificationActionType.Click).Delegate(x =>
                    AllarenAppPlatform.Current.LaunchApplication(new Tuple<string, string>(AppContext.StartupLinkString, link),
                        new Tuple<string, string>(AppContext.StartupProfileString, profile))));
            }
            builder.Show();
        }
    }
}
