namespace ELMEVEX.Drawing
{
    /// <summary>
    /// How an icon instance of a size is searched among the sizes an icon has.
    /// </summary>
    public enum IconSizeSerachMode
    {
        ExactSize,
        ExactSizeOrSmaller,
        ExactSizeOrLarger,
        ExactSizeOrClosest,
    }
}
