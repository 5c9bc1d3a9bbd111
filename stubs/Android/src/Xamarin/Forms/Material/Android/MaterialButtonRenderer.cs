// Stands in for Xamarin.Forms.Material.Android.MaterialButtonRenderer (Xamarin.Forms.Visual.Material): renders a
// Button with Visual="Material"; here as the platform's button renderer.
using Android.Content;

namespace Xamarin.Forms.Material.Android;

public class MaterialButtonRenderer : Platform.Android.ButtonRenderer
{
    public MaterialButtonRenderer(Context context) : base(context)
    {
    }
}
