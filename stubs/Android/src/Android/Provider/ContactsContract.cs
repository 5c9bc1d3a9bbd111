// Stands in for Android.Provider.ContactsContract (Mono.Android): the device's phone book contract, the members the app
// calls (a number's lookup, the insert-contact intent). The phone book itself is the host's (Android.Hosting.PhoneBook).
namespace Android.Provider;

public static class ContactsContract
{
    public const string Authority = "com.android.contacts";

    public static class PhoneLookup
    {
        public static Android.Net.Uri ContentFilterUri { get; } = Android.Net.Uri.Parse($"content://{Authority}/phone_lookup");

        public static class InterfaceConsts
        {
            public const string Id = "_id";
            public const string DisplayName = "display_name";
            public const string Number = "number";
            public const string NormalizedNumber = "normalized_number";
        }
    }

    public static class RawContacts
    {
        public const string ContentType = "vnd.android.cursor.dir/raw_contact";
    }

    public static class Intents
    {
        public static class Insert
        {
            public const string Action = "android.intent.action.INSERT";
            public const string Name = "name";
            public const string Phone = "phone";
            public const string Company = "company";
        }
    }
}
