/*
 * Cell style: row colors and font, plus icon, alignment, link and caption.
 */
namespace FenraNix.UI.Components.Styles;

public interface IGridCellStyle : IGridRowStyle
{
    object Icon { get; }
    UIAlignment? Alignment { get; }
    string Hyperlink { get; }
    bool CustomCaption { get; }
    string Caption { get; }
}
