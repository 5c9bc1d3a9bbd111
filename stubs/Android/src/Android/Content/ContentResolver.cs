// Stands in for Android.Content.ContentResolver (Mono.Android): the content providers' queries that the app makes. The
// contacts provider's number lookup (content://com.android.contacts/phone_lookup/NUMBER) answers from the host's phone
// book (Android.Hosting.PhoneBook); other providers have no rows here. It opens the content a URI names: here a file://
// URI, the form in which the host's pickers (stubs/AndroidHost `pick`) hand back a file.
using System.IO;
using System.Linq;
using Android.Database;
using Android.Hosting;
using Android.Provider;

namespace Android.Content;

public class ContentResolver : Java.Lang.Object
{
    public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
    {
        var lookup = ContactsContract.PhoneLookup.ContentFilterUri + "/";
        var columns = projection ?? new[] { ContactsContract.PhoneLookup.InterfaceConsts.Id, ContactsContract.PhoneLookup.InterfaceConsts.DisplayName,
            ContactsContract.PhoneLookup.InterfaceConsts.Number, ContactsContract.PhoneLookup.InterfaceConsts.NormalizedNumber };
        var cursor = new MatrixCursor(columns);
        var text = uri.ToString();
        if (!text.StartsWith(lookup))
            return cursor;

        foreach (var contact in PhoneBook.Find(System.Uri.UnescapeDataString(text.Substring(lookup.Length))))
            cursor.AddRow(columns.Select(c => c switch
            {
                ContactsContract.PhoneLookup.InterfaceConsts.Id => (object)contact.Id,
                ContactsContract.PhoneLookup.InterfaceConsts.DisplayName => contact.Name,
                ContactsContract.PhoneLookup.InterfaceConsts.Number => contact.Number,
                ContactsContract.PhoneLookup.InterfaceConsts.NormalizedNumber => PhoneBook.Normalize(contact.Number),
                _ => null,
            }).ToArray());
        return cursor;
    }

    public Stream OpenInputStream(Android.Net.Uri uri)
        => uri?.Scheme == "file" ? File.OpenRead(uri.Path) : throw new FileNotFoundException("No content provider for " + uri);
}
