/*
 * Declares a receiver for push notification arguments and a NotificationType enum.
 */
namespace TalteZa.Device.PushNotifications
{
    public interface IPushNotificationsListener
    {
        void OnReceive(PushNotificationArgs args);
    }

    public enum NotificationType
    {
        None = 0,

        Chat = 476,
    }
}
