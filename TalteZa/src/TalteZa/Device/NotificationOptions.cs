/*
 * Display options for one notification given to the service; NotificationsHelper fills empty icons
 * and rewrites Actions before showing, and BigTextFromContent starts true.
 */
using System.Collections.Generic;

namespace TalteZa.Device
{
    public class NotificationOptions
    {
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
        public IList<NotificationAction> Actions { get; set; }
        public string BigText { get; set; }
        public bool BigTextFromContent { get; set; } = true;
        public string Summary { get; set; }
        public string SubText { get; set; }
    }
}
