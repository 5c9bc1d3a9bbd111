// Stands in for Android.Gms.Common.Apis.GoogleApiClient (Xamarin.GooglePlayServices.Base): only its callback interfaces.
namespace Android.Gms.Common.Apis;

public abstract class GoogleApiClient : Java.Lang.Object
{
    public interface IConnectionCallbacks
    {
        void OnConnected(Android.OS.Bundle connectionHint);
        void OnConnectionSuspended(int cause);
    }

    public interface IOnConnectionFailedListener
    {
        void OnConnectionFailed(ConnectionResult result);
    }
}
