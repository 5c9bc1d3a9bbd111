/*
 * One notification action; a null Type may be set by the helper, and AutoCloseAfter starts true.
 */
using System;

namespace TalteZa.Device
{
    public class NotificationAction
    {
        public string Title { get; set; }
        public Action<NotificationActionArgs> Delegate { get; set; }
        public NotificationActionType? Type { get; set; }
        public bool AutoCloseAfter { get; set; } = true;
    }
}
