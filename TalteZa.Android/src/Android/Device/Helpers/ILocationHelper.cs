/*
 * Supplies the device's current location, with an optional timeout.
 */
using System.Threading.Tasks;
using Android.Locations;

namespace TalteZa.Android.Device.Helpers
{
    public interface ILocationHelper
    {
        Task<Location> GetCurrentLocation(int? timeout = null);
    }
}
