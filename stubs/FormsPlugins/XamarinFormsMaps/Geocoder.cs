// Stand-in for Xamarin.Forms.Maps (not served by any package registry): turns an address into positions.
// No geocoding service is reachable here: an address written as coordinates ("50.06, 19.94") gives that
// position, any other address gives none, unless the host sets Resolver to a service of its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    public class Geocoder
    {
        /// <summary>The host's geocoding service, if it has one.</summary>
        public static Func<string, Task<IEnumerable<Position>>> Resolver { get; set; }

        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
            if (Resolver != null)
                return Resolver(address);

            var parts = (address ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                && Math.Abs(lat) <= 90 && Math.Abs(lon) <= 180)
                return Task.FromResult<IEnumerable<Position>>(new[] { new Position(lat, lon) });

            return Task.FromResult(Enumerable.Empty<Position>());
        }
    }
}
