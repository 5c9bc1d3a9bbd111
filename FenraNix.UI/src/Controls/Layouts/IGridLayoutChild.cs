/*
 * Placement of one grid child: settable row, column and spans, with Content exposed read-only.
 */
namespace FenraNix.UI.Controls.Layouts
{
    public interface IGridLayoutChild
    {
        int Row { get; set; }
        int Column { get; set; }
        int RowSpan { get; set; }
        int ColumnSpan { get; set; }
        object Content { get; }
    }
}
