// Stands in for Xamarin.Forms.Platform.Android.Resource (Xamarin.Forms.Platform.Android.dll): the platform's resource
// ids that 006 names, with their values.
namespace Xamarin.Forms.Platform.Android;

public partial class Resource
{
    public static class Color
    {
        public const int secondary_text_default_material_light = 0x7f0600ad;

        internal static int GetValue(int id) => id == secondary_text_default_material_light ? unchecked((int)0x8A000000) : unchecked((int)0xFF000000);
    }
}
