// Stands in for Xamarin.Forms' Android system resources (Xamarin.Forms.Platform.Android.dll): the Device.Styles text
// styles, at Android's sizes.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android;

internal sealed class ResourcesProvider : ISystemResourcesProvider
{
    /// <summary>
    /// These font sizes are fixed here; the platform takes them from the theme's text appearances.
    /// </summary>
    public IResourceDictionary GetSystemResources() => new ResourceDictionary
    {
        [Device.Styles.TitleStyleKey] = LabelStyle(24),
        [Device.Styles.SubtitleStyleKey] = LabelStyle(16),
        [Device.Styles.BodyStyleKey] = LabelStyle(14),
        [Device.Styles.CaptionStyleKey] = LabelStyle(12),
        [Device.Styles.ListItemTextStyleKey] = LabelStyle(16),
        [Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14),
    };

    private static Style LabelStyle(double fontSize)
        => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };
}
