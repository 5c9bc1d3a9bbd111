namespace TalteZa.Device.Helpers
{
    public enum NotificationKind
    {
        Unspecified,
        Chat,
        PhoneCalls_CallerRecognized = 3,
        PhoneCalls_AddContact = 4,
        PhoneCalls_AddEvent = 5,
    }
}
