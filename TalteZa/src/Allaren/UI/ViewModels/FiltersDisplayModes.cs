namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Where a list shows its filter: in a panel beside the list or in a window of its own.
    /// </summary>
    public enum FiltersDisplayModes
    {
        Window = 0,
        Panel = 1,
    }
}
