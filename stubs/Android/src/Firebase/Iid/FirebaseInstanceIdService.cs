// Stands in for Firebase.Iid.FirebaseInstanceIdService (Xamarin.Firebase.Iid): told when the push token changes.
namespace Firebase.Iid;

public class FirebaseInstanceIdService : Android.App.Service
{
    public virtual void OnTokenRefresh()
    {
    }
}
