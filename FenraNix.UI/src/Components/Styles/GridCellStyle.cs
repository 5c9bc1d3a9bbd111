/*
 * Style for a single grid cell that extends the row style with an icon, alignment, hyperlink and
 * caption settings.
 */
using System;

namespace FenraNix.UI.Components.Styles
{
    public class GridCellStyle : GridRowStyle, IGridCellStyle
    {
        public object Icon { get; set; }
        public UIAlignment? Alignment { get; set; }
        public string Hyperlink { get; set; }
        public bool CustomCaption { get; set; }
        public string Caption { get; set; }

        [Obsolete("Please use Alignment instead.")]
        public TextAlignment? TextAlign { get => (TextAlignment?)Alignment; set => Alignment = (UIAlignment?)value; }
    }
}
