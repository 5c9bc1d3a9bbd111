/*
 * Describes an action event passed to an action's Delegate; only Handled is writable, and Id is an
 * object that NotificationsHelper unboxes as int to auto-close.
 */
namespace TalteZa.Device
{
    public class NotificationActionArgs
    {
        public string Tag { get; private set; }
        public object Id { get; private set; }
        public string Title { get; private set; }
        public NotificationActionType Type { get; private set; }
        public bool Handled { get; set; }

        public NotificationActionArgs(string tag, object id, string title, NotificationActionType type)
        {
            Id = id;
            Title = title;
            Type = type;
            Tag = tag;
        }
    }
}
