// Stand-in for Xamarin.Forms.Maps (not served by any package registry): a geographic position.
namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => Invariant(Latitude) + ", " + Invariant(Longitude);

        private static string Invariant(double value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
