// Stands in for Firebase.Iid.FirebaseInstanceId (Xamarin.Firebase.Iid): the app instance's id and its push token,
// made here locally (there is no Firebase server); DeleteInstanceId gives a new one.
using System;

namespace Firebase.Iid;

public sealed class FirebaseInstanceId : Java.Lang.Object
{
    private string _token = NewToken();

    public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

    public string Token => _token;

    public static FirebaseInstanceId GetInstance(FirebaseApp app) => Instance;

    public void DeleteInstanceId() => _token = NewToken();

    public string GetToken(string authorizedEntity, string scope) => _token;

    private static string NewToken() => Guid.NewGuid().ToString("N");
}
