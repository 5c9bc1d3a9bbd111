/*
 * Grid column that also has a row, column and span position for a layout view.
 */
namespace FenraNix.UI.Controls.Lists
{
    public interface IGridControlColumnWithLayout : IGridControlColumn
    {
        int LayoutRow { get; set; }
        int LayoutRowSpan { get; set; }

        int LayoutColumn { get; set; }
        int LayoutColumnSpan { get; set; }
    }
}
