// Stands in for Firebase.FirebaseApp (Xamarin.Firebase.Common): an initialised Firebase app with its options. The host
// has no Play services (GoogleApiAvailability), so the app never reaches it there.
using Android.Content;

namespace Firebase;

public sealed class FirebaseApp : Java.Lang.Object
{
    private FirebaseApp(FirebaseOptions options)
    {
        Options = options;
    }

    public FirebaseOptions Options { get; }

    public static FirebaseApp InitializeApp(Context context, FirebaseOptions options) => new FirebaseApp(options);
}
