/*
 * Shows notifications keyed by tag and id, and closes them either by both keys or by id alone.
 */
namespace TalteZa.Device
{
    public interface INotificationsService
    {
        void Show(string tag, object id, string title, string content, NotificationOptions options = null);

        void Close(string tag, object id);

        void Close(object id);
    }
}
