/*
 * Contract that returns resized image bytes for a given width and height.
 */
namespace TalteZa.Device
{
    public interface IImageResizer
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
