// Stand-in for Xamarin.Forms.Maps (not served by any package registry): turns an address into positions.
// No geocoding service is reachable here: an address written as coordinates ("50.06, 19.94") gives that
// position, any other address gives none.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    public class Geocoder
    {
        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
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
