/*
 * A menu item that may show a checked state, when it supports one.
 */
namespace FenraNix.UI;

public interface IUIMenuItemWithChecked : IUIMenuItem
{
    bool SupportChecked { get; }
    bool Checked { get; }
}
