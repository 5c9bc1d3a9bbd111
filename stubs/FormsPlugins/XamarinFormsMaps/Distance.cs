// Stand-in for Xamarin.Forms.Maps (not served by any package registry): a distance on the map.
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public double Kilometers => Meters / 1000.0;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000.0);
    }
}
