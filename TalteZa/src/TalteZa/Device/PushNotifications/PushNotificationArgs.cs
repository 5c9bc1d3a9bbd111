using System;
using System.Collections.Generic;

namespace TalteZa.Device.PushNotifications
{
    /// <summary>
    /// A push notification that the device received, handed to each <see cref="IPushNotificationsListener"/>.
    /// </summary>
    public class PushNotificationArgs : EventArgs
    {
        public NotificationType Type { get; set; }

        public string Title { get; set; }

        public string Body { get; set; }

        /// <summary>The notification's data (key/value pairs).</summary>
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }
}
