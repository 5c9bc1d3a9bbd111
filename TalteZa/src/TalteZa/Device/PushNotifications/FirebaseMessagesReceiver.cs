using System;
using System.Collections.Generic;
using Allaren.Framework;

namespace TalteZa.Device.PushNotifications
{
    /// <summary>
    /// Receives the data of a Firebase message: loads the app once (<see cref="OnLoad"/>) and hands the notification
    /// to the platform's <see cref="IPushNotificationsListener"/>.
    /// </summary>
    public abstract class FirebaseMessagesReceiver
    {
        private bool m_loaded;

        public virtual void OnLoad()
        {
        }

        public void OnMessageReceived(IDictionary<string, string> data)
        {
            if (!m_loaded)
            {
                OnLoad();
                m_loaded = true;
            }

            var args = new PushNotificationArgs { Data = data ?? new Dictionary<string, string>() };
            if (args.Data.TryGetValue("type", out var type) && Enum.TryParse(type, out NotificationType notificationType))
                args.Type = notificationType;
            if (args.Data.TryGetValue("title", out var title))
                args.Title = title;
            if (args.Data.TryGetValue("body", out var body))
                args.Body = body;

            VendoDependencyManager.Get<IPushNotificationsListener>()?.OnReceive(args);
        }
    }
}
