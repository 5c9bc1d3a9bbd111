/*
 * Base grid style holding back color, fore color and font.
 */
namespace FenraNix.UI.Components.Styles
{
    public class GridRowStyle : IGridRowStyle
    {
        public UIColor BackColor { get; set; }
        public UIColor ForeColor { get; set; }
        public UIFont Font { get; set; }
    }
}
