// Stand-in for Xamarin.Forms.Maps (not served by any package registry): the kind of a pin.
namespace Xamarin.Forms.Maps
{
    public enum PinType
    {
        Generic,
        Place
    }
}
