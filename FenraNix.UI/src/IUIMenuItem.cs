namespace FenraNix.UI;

/// <summary>
/// An item of a menu or a toolbar: a command or a group of commands.
/// </summary>
public interface IUIMenuItem
{
    string? Caption { get; }
    object? Icon { get; }
    UIColor Color { get; }
}
