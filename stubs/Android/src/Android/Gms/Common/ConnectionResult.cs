// Stands in for Android.Gms.Common.ConnectionResult (Xamarin.GooglePlayServices.Base): result codes of Play services.
namespace Android.Gms.Common;

public class ConnectionResult : Java.Lang.Object
{
    public const int Success = 0;
    public const int ServiceMissing = 1;

    public ConnectionResult(int statusCode)
    {
        ErrorCode = statusCode;
    }

    public int ErrorCode { get; }
}
