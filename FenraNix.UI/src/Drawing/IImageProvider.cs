namespace FenraNix.UI.Drawing;

/// <summary>
/// Gives the image of a value (an icon for an enum value, the value itself for images).
/// </summary>
public interface IImageProvider
{
    object GetImage(object value);
}
