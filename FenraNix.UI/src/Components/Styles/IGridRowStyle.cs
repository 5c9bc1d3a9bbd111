/*
 * Back color, fore color and font a grid row is drawn with.
 */
namespace FenraNix.UI.Components.Styles;

public interface IGridRowStyle
{
    UIColor BackColor { get; }
    UIColor ForeColor { get; }
    UIFont Font { get; }
}
