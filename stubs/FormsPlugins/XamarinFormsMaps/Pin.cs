// Stand-in for Xamarin.Forms.Maps (not served by any package registry): a marker on the map.
namespace Xamarin.Forms.Maps
{
    public class Pin
    {
        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        public PinType Type { get; set; }
    }
}
