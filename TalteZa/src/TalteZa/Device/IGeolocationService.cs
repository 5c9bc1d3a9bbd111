/*
 * Location contract: open a map by address or coordinates, turn coordinates into address data,
 * check location permission and get the current location.
 */
using System.Threading.Tasks;

namespace TalteZa.Device
{
    public interface IGeolocationService
    {
        void OpenMap(string address);

        void OpenMap(AddressData address);

        void OpenMap(float latitude, float longitude, bool tryReverseLocationName = false);

        AddressData GetAddressData(float latitude, float longitude);
        Task<bool> CheckLocationPermissions();

        Task<LocationModel> GetCurrentLocation();
    }
}
