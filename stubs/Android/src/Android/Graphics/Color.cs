// Stands in for Android.Graphics.Color (Mono.Android): an ARGB colour.
namespace Android.Graphics;

/// <summary>
/// An ARGB colour packed into one int; channels are read back by shifting.
/// </summary>
public struct Color
{
    public static readonly Color Black = new(unchecked((int)0xFF000000));
    public static readonly Color White = new(unchecked((int)0xFFFFFFFF));
    public static readonly Color Transparent = new(0);

    private readonly int _argb;

    public Color(int argb)
    {
        _argb = argb;
    }

    public Color(byte r, byte g, byte b, byte a)
    {
        _argb = (a << 24) | (r << 16) | (g << 8) | b;
    }

    public byte A => (byte)(_argb >> 24);
    public byte R => (byte)(_argb >> 16);
    public byte G => (byte)(_argb >> 8);
    public byte B => (byte)_argb;

    public int ToArgb() => _argb;

    public static implicit operator int(Color color) => color._argb;

    public override string ToString() => $"#{(uint)_argb:X8}";
}
