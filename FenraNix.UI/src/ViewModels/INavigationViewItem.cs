namespace FenraNix.UI.ViewModels
{
    /// <summary>
    /// A view in a navigation (crumb bar): its caption and the view it was opened from.
    /// </summary>
    public interface INavigationViewItem
    {
        string Caption { get; }
        INavigationViewItem Parent { get; }
    }
}
