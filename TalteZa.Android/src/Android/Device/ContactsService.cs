/*
 * Reads and extends the device's phone book. GetContacts queries the contacts provider's
 * phone-lookup filter for one number and maps each returned row to a Contact, and HasContacts
 * reuses that query. ShowAddContactDialog opens the contacts app's insert screen with the details
 * filled in. It completes its task through the base class's activity-result callback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using Allaren.Framework.Attributes;
using TalteZa.Device;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// The device's phone book: finds the contacts of a number (the contacts provider's number lookup) and opens the
    /// contacts app to add a new one.
    /// </summary>
    [VendoDependencyExport(typeof(IContactsService))]
    public class ContactsService : ResultService<bool>, IContactsService
    {
        public Contact[] GetContacts(string phoneNumber)
        {
            var contacts = new List<Contact>();
            // A null, empty or whitespace number gives an empty array without querying the
            // provider.
            if (string.IsNullOrWhiteSpace(phoneNumber))
                return contacts.ToArray();

            // The number is URI-encoded and appended to the phone-lookup filter URI, which returns
            // the contacts that match that number.
            var uri = global::Android.Net.Uri.WithAppendedPath(ContactsContract.PhoneLookup.ContentFilterUri, global::Android.Net.Uri.Encode(phoneNumber));
            var projection = new[]
            {
                ContactsContract.PhoneLookup.InterfaceConsts.Id,
                ContactsContract.PhoneLookup.InterfaceConsts.Number,
                ContactsContract.PhoneLookup.InterfaceConsts.NormalizedNumber,
                ContactsContract.PhoneLookup.InterfaceConsts.DisplayName
            };
            // The using block disposes the cursor, including when reading a row throws.
            using (var cursor = VendoXamAndroidApp.Context.ContentResolver.Query(uri, projection, null, null, null))
            {
                // A null cursor, which the provider can return, simply yields no contacts.
                while (cursor != null && cursor.MoveToNext())
                {
                    // Column indexes are looked up by the same names passed in the projection, so
                    // the order of the projection array does not matter.
                    contacts.Add(new Contact
                    {
                        Id = cursor.GetInt(cursor.GetColumnIndex(projection[0])),
                        Number = cursor.GetString(cursor.GetColumnIndex(projection[1])),
                        NormalizedNumber = cursor.GetString(cursor.GetColumnIndex(projection[2])),
                        DisplayName = cursor.GetString(cursor.GetColumnIndex(projection[3]))
                    });
                }
                cursor?.Close();
            }
            return contacts.ToArray();
        }

        public bool HasContacts(string phoneNumber)
        {
            return GetContacts(phoneNumber).Length > 0;
        }

        public Task ShowAddContactDialog(string phoneNumber, string name, string companyName = null)
        {
            var intent = new Intent(ContactsContract.Intents.Insert.Action);
            intent.SetType(ContactsContract.RawContacts.ContentType);
            intent.PutExtra(ContactsContract.Intents.Insert.Phone, phoneNumber);
            intent.PutExtra(ContactsContract.Intents.Insert.Name, name);
            // The company is added only when one is given, so the insert form is not filled with
            // an empty company.
            if (!string.IsNullOrWhiteSpace(companyName))
                intent.PutExtra(ContactsContract.Intents.Insert.Company, companyName);

            // The callback clears itself before completing, so a later activity result does not
            // reach it. The task's result is true only when the contacts app returns Ok.
            m_activityResult = (tcs, e, data) =>
            {
                m_activityResult = null;
                tcs.SetResult(e.ResultCode == global::Android.App.Result.Ok);
            };
            // The returned task completes when the contacts app reports its result through the
            // callback above.
            return StartActivityInner(x => intent, null);
        }
    }
}
