/*
 * Kinds of notifications; the last three members are aliases of values 3 to 5, and no member has
 * value 2.
 */
namespace TalteZa.Device.Helpers
{
    public enum NotificationKind
    {
        Unspecified,
        Chat,
        PhoneCalls_CallerRecognized = 3,
        PhoneCalls_AddContact = 4,
        PhoneCalls_AddEvent = 5,
        CallingNotification = PhoneCalls_CallerRecognized,
        ResolvedNumberNotification = PhoneCalls_AddContact,
        EndCallNotification = PhoneCalls_AddEvent,
    }
}
