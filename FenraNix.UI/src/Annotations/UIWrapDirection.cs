namespace FenraNix.UI.Annotations
{
    /// <summary>
    /// Direction in which a wrap layout fills its lines.
    /// </summary>
    public enum UIWrapDirection
    {
        Horizontal,
        Vertical,
        Both
    }
}
