namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Which columns a list shows: all, the main ones only, or all without the header.
    /// </summary>
    public enum ListLayoutType
    {
        AllColumns = 0,
        OnlyMainColumns = 1,
        WithoutHeader = 2,
    }
}
