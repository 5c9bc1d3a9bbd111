// Stands in for Firebase.Messaging.FirebaseMessagingService (Xamarin.Firebase.Messaging): gets push messages; a host
// delivers one by creating the app's service and calling OnMessageReceived.
namespace Firebase.Messaging;

public class FirebaseMessagingService : Android.App.Service
{
    public virtual void OnMessageReceived(RemoteMessage message)
    {
    }
}
