// Stand-in for Xamarin.Forms.Maps (not served by any package registry): the region a map shows.
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        private const double EarthRadiusKm = 6371.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        /// <summary>Height of the region, in degrees of latitude.</summary>
        public double LatitudeDegrees { get; }

        /// <summary>Width of the region, in degrees of longitude.</summary>
        public double LongitudeDegrees { get; }

        /// <summary>The square region whose edges lie the given distance from the center.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Kilometers / EarthRadiusKm * 180.0 / Math.PI;
            var cos = Math.Cos(center.Latitude * Math.PI / 180.0);
            var longitudeDegrees = cos > 1e-9 ? latitudeDegrees / cos : 360.0;
            return new MapSpan(center, Math.Min(latitudeDegrees, 180.0), Math.Min(longitudeDegrees, 360.0));
        }
    }
}
