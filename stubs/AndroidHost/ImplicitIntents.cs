// Plays Android's part (the other apps of the device): an intent that names no activity of the app (a phone call, an
// SMS, an e-mail, a map, a web page, the store) would open another app; here it is written as one line, and a start for
// a result is answered as cancelled, as when the user comes back without choosing; a new contact is saved (PhoneBook).
// A file picker or the camera (started for a result) stays open until `pick PATH` hands back that file (the camera
// writes it to the output the app asked for) or `back` cancels it.
using System.Linq;
using Android.App;
using Android.Content;
using Android.Hosting;

namespace AndroidHost;

internal static class ImplicitIntents
{
    private static ActivityRequest Picker { get; set; }

    public static void Handle(ActivityRequest request)
    {
        Host.WriteLine("[intent] " + Describe(request.Intent));
        // The contacts app saves the new contact it was given (the user's Save) in the host's phone book.
        var phone = request.Intent.GetStringExtra(Android.Provider.ContactsContract.Intents.Insert.Phone);
        var saved = request.Intent.Action == Android.Provider.ContactsContract.Intents.Insert.Action && phone != null;
        if (saved)
            PhoneBook.Add(phone, request.Intent.GetStringExtra(Android.Provider.ContactsContract.Intents.Insert.Name));
        if (request.RequestCode >= 0 && request.Intent.Action is Intent.ActionGetContent or Android.Provider.MediaStore.ActionImageCapture)
        {
            Picker = request;
            Host.WriteLine("[host] a picker is open: `pick PATH` chooses a file, `back` cancels");
        }
        else if (request.RequestCode >= 0)
            Host.DeliverResult(request, saved ? Result.Ok : Result.Canceled);
    }

    // Answers the open picker: the file at path (null: cancelled). Returns false when no picker is open.
    public static bool Pick(string path)
    {
        var request = Picker;
        if (request == null)
            return false;
        Picker = null;
        if (path == null)
        {
            Host.DeliverResult(request, Result.Canceled);
            return true;
        }
        var file = System.IO.Path.GetFullPath(path);
        if (request.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output)
        {
            System.IO.File.Copy(file, output.Path, true);
            Host.DeliverResult(request, Result.Ok);
        }
        else
            Host.DeliverResult(request, Result.Ok, new Intent { Data = Android.Net.Uri.Parse(new System.Uri(file).AbsoluteUri) });
        return true;
    }

    public static string Describe(Intent intent)
    {
        var data = intent.Data?.ToString();
        var scheme = intent.Data?.Scheme?.ToLowerInvariant();
        var extras = string.Join(", ", intent.ExtraValues.Select(e => $"{ShortName(e.Key)}={Text(e.Value)}"));
        var what = scheme switch
        {
            "tel" => "call " + data.Substring(4),
            "sms" or "smsto" => "SMS to " + data.Substring(scheme.Length + 1),
            "mailto" => "e-mail to " + data.Substring(7),
            "geo" or "google.navigation" => "map " + data,
            "market" => "store " + data,
            "http" or "https" when data.Contains("maps") => "map " + data,
            "http" or "https" => "browser " + data,
            _ when intent.Action?.StartsWith("android.intent.action.SEND") == true => "e-mail/share" + (intent.Type != null ? $" ({intent.Type})" : ""),
            _ => $"{intent.Action} {data}".Trim(),
        };
        return extras.Length == 0 ? what : $"{what} [{extras}]";
    }

    private static string ShortName(string key) => key.StartsWith("android.intent.extra.") ? key.Substring(21).ToLowerInvariant() : key;

    private static string Text(object value) => value switch
    {
        string[] values => string.Join("; ", values),
        System.Collections.IEnumerable values and not string => string.Join("; ", values.Cast<object>()),
        _ => value?.ToString(),
    };
}
