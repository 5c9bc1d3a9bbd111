namespace FenraNix.UI;

/// <summary>
/// A menu item that tells whether executing it returns a menu (shown as a drop-down).
/// </summary>
public interface IUIMenuItemWithMenuResultInfo : IUIMenuItem
{
    bool HasMenuResult { get; }
}
