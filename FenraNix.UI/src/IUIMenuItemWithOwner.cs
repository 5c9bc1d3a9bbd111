namespace FenraNix.UI;

/// <summary>
/// A menu item that runs against an owner (the model or controller context of the view showing it).
/// </summary>
public interface IUIMenuItemWithOwner : IUIMenuItem
{
    object? Owner { get; set; }
}
