namespace ELMEVEX.UI
{
    using System;

    /// <summary>
    /// Which modifications a <see cref="StyleColor"/> applies to its base color (kept in the low byte of its modification value).
    /// </summary>
    [Flags]
    public enum StyleColorModification
    {
        None = 0,
        Lightness = 1,
        Saturation = 2,
    }
}
