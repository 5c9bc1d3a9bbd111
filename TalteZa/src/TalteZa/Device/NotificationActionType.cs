/*
 * Ways a notification is acted on; Yes and Remove are aliases equal to Click and SwipeOut.
 */
namespace TalteZa.Device
{
    public enum NotificationActionType
    {
        Button,
        Click,
        SwipeOut,
        Yes = Click,
        Remove = SwipeOut
    }
}
