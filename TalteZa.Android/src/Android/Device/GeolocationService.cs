/*
 * Gives the device's position, the address of a position and a map view. The current position
 * comes from the location manager's preferred enabled provider, with fixes received through the
 * main activity's location listener and its LocationChanged event, and there is a timeout
 * fallback. Addresses come from the platform geocoder. Maps are opened through geo: URIs that the
 * device's map app handles.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using Allaren.Framework.Attributes;
using TalteZa.Device;
using TalteZa.Android.Device.Helpers;
using TalteZa.Android.Device.Models;

namespace TalteZa.Android.Device
{
    /// <summary>
    /// The device's position (the location manager's provider, heard through the main activity's location listener),
    /// the address of a position (the geocoder) and the map app (a geo: intent).
    /// </summary>
    [VendoDependencyExport(typeof(IGeolocationService))]
    public class GeolocationService : IGeolocationService, ILocationHelper
    {
        /// <summary>
        /// The wait for a fix, in milliseconds, when no timeout is passed.
        /// </summary>
        private const int DefaultTimeout = 30000;

        private static Context Context
        {
            get { return VendoXamAndroidApp.Context; }
        }

        public void OpenMap(string address)
        {
            // geo:0,0?q= asks the map app to search for the escaped address text instead of
            // showing a fixed point.
            DeviceHelper.OpenUri(new Uri("geo:0,0?q=" + Uri.EscapeDataString(address)));
        }

        public void OpenMap(AddressData address)
        {
            OpenMap(address.ToString());
        }

        public void OpenMap(float latitude, float longitude, bool tryReverseLocationName = false)
        {
            // Invariant culture keeps a decimal point in the coordinates, even in cultures that
            // use a comma. Example: 52.5 and 13.25 give "52.5,13.25".
            var position = string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);
            // The geocoder is called only when a location name is requested, and a failed lookup
            // gives no label.
            var name = tryReverseLocationName ? GetAddressData(latitude, longitude)?.ToString() : null;
            var label = string.IsNullOrEmpty(name) ? string.Empty : "(" + Uri.EscapeDataString(name) + ")";
            // Example: "geo:52.5,13.25?q=52.5,13.25(Name)". The escaped name in parentheses is the
            // label the map app shows for the pin.
            DeviceHelper.OpenUri(new Uri($"geo:{position}?q={position}{label}"));
        }

        public AddressData GetAddressData(float latitude, float longitude)
        {
            // Asks the geocoder for at most one result. A null or empty list gives null.
            var address = new Geocoder(Context).GetFromLocation(latitude, longitude, 1)?.FirstOrDefault();
            if (address == null)
                return null;

            return new AddressData
            {
                Street = address.Thoroughfare,
                BuildingNumber = address.SubThoroughfare,
                FeatureName = address.FeatureName,
                City = address.Locality,
                Subregion = address.SubAdminArea,
                Region = address.AdminArea,
                ZipCode = address.PostalCode,
                Country = address.CountryName,
            };
        }

        public async Task<bool> CheckLocationPermissions()
        {
            // Asks for the location permission group, which may show the system prompt, and counts
            // only Granted as success.
            var result = await PermissionsHelper.Current.RequestPermissions(SystemPermissions.Location);
            return result.Status == PermissionsResultStatus.Granted;
        }

        public async Task<LocationModel> GetCurrentLocation()
        {
            // Delegates to the explicit interface implementation below and maps its Location to
            // the app's model.
            var location = await ((ILocationHelper)this).GetCurrentLocation();
            if (location == null)
                return null;

            return new LocationModel
            {
                Latitude = location.Latitude,
                Longitude = location.Longitude,
                Speed = location.HasSpeed ? location.Speed : (float?)null,
                Altitude = location.HasAltitude ? (int)location.Altitude : (int?)null,
                Heading = location.HasBearing ? location.Bearing : (float?)null,
                Accuracy = location.HasAccuracy ? location.Accuracy : (float?)null,
                AltitudeAccuracy = location.HasVerticalAccuracy ? location.VerticalAccuracyMeters : (float?)null,
            };
        }

        /// <summary>
        /// The first fix of the enabled provider (GPS when it is on) after asking it for updates; the provider's last known
        /// position when none comes within the timeout; null when no provider is enabled.
        /// </summary>
        async Task<Location> ILocationHelper.GetCurrentLocation(int? timeout)
        {
            var manager = (LocationManager)Context.GetSystemService(Context.LocationService);
            // Only enabled providers are returned. When there are none, null is returned at once.
            var providers = manager.GetProviders(true);
            if (providers.Count == 0)
                return null;

            // GPS is preferred when it is enabled; otherwise the first enabled provider is used.
            var provider = providers.Contains(LocationManager.GpsProvider) ? LocationManager.GpsProvider : providers[0];
            // The app context must be an activity that implements ILocationActivity and
            // ILocationListener (as MainActivity does), or these casts throw.
            var activity = (ILocationActivity)Context;
            var fix = new TaskCompletionSource<Location>();
            // TrySetResult lets only the first fix complete the task. Later updates that arrive
            // before unsubscribing are ignored.
            EventHandler<LocationEventArgs> handler = (s, e) => fix.TrySetResult(e.Location);
            activity.LocationChanged += handler;
            try
            {
                // A minimum time of 0 and a minimum distance of 0 request updates as often as the
                // provider gives them. They arrive at the activity's listener, which raises
                // LocationChanged.
                manager.RequestLocationUpdates(provider, 0, 0, (ILocationListener)activity);
                // Races the first fix against the timeout. For example, a null timeout waits up to
                // 30000 ms.
                if (await Task.WhenAny(fix.Task, Task.Delay(timeout ?? DefaultTimeout)) == fix.Task)
                    return fix.Task.Result;

                // On timeout, the provider's last known position is returned, which may be stale
                // or null.
                return manager.GetLastKnownLocation(provider);
            }
            finally
            {
                // The handler and the update request are removed on every path, including timeout
                // and exceptions.
                activity.LocationChanged -= handler;
                manager.RemoveUpdates((ILocationListener)activity);
            }
        }
    }
}
