// Stands in for Android.Net.ConnectivityType (Mono.Android): the kinds of a network (ConnectivityManager's TYPE_*).
namespace Android.Net;

public enum ConnectivityType
{
    Mobile = 0,
    Wifi = 1,
}
