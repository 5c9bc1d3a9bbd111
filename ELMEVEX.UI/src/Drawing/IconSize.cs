namespace ELMEVEX.Drawing
{
    /// <summary>
    /// Standard icon sizes, in pixels.
    /// </summary>
    public enum IconSize
    {
        Small = 16,
        Standard = 24,
        Medium = 32,
        Large = 48,
    }
}
