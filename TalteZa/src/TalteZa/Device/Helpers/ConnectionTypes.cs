/*
 * Kind of the current network connection, with NoConnection as the zero default.
 */
namespace TalteZa.Device.Helpers
{
    public enum ConnectionTypes
    {
        NoConnection = 0,
        Wifi = 1,
        Mobile = 2
    }
}
