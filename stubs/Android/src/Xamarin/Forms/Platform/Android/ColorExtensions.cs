// Stands in for Xamarin.Forms.Platform.Android.ColorExtensions (Xamarin.Forms.Platform.Android.dll): Xamarin.Forms
// colours as Android colours, and the enabled/disabled view states.
using Android.Content;
using AColor = global::Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android;

public static class ColorExtensions
{
    private const int StateEnabled = 16842910;

    public static readonly int[][] States = { new[] { StateEnabled }, new[] { -StateEnabled } };

    public static AColor ToAndroid(this Color self)
        => new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));

    /// <summary>
    /// The context is ignored here; the platform reads the resource colour through it.
    /// </summary>
    public static AColor ToAndroid(this Color self, int defaultColorResourceId, Context context)
        => self == Color.Default ? new AColor(Resource.Color.GetValue(defaultColorResourceId)) : ToAndroid(self);
}
