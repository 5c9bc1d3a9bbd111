namespace ELMEVEX.UI
{
    /// <summary>
    /// The unit of a <see cref="GridLength"/>: sized to content, in pixels, or a share (star) of the free space.
    /// </summary>
    public enum GridUnitType
    {
        Auto,
        Pixel,
        Fill,
        Star = Fill,
        Absolute = Pixel,
        Points = Pixel,
    }
}
