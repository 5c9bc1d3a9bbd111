// Stands in for Android.Graphics.Bitmap (Mono.Android): the encoded bytes of a loaded image (not decoded here).
namespace Android.Graphics;

public sealed class Bitmap : Java.Lang.Object
{
    internal Bitmap(byte[] data)
    {
        Data = data;
    }

    public byte[] Data { get; }
}
