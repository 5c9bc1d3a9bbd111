namespace FenraNix.UI;

/// <summary>
/// A group of commands (a sub-menu); its owner is the controller of the view.
/// </summary>
public interface IUICommandGroup : IUIMenuItemWithOwner
{
}
