/*
 * Records where an element sits in its layout grid, how many cells it spans, how its row and
 * column are sized and how it is aligned; -1 in Order, Row and Column marks an unset value, and
 * spans default to one cell.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Position and size of an element in its layout (UILayoutAttribute).
    /// </summary>
    public class UIElementLayout
    {
        public int Order { get; set; } = -1;
        public int Row { get; set; } = -1;
        public int Column { get; set; } = -1;
        public int RowSpan { get; set; } = 1;
        public int ColumnSpan { get; set; } = 1;
        /// <summary>
        /// True when either coordinate was set, e.g. Row 0 with Column -1 counts as placed.
        /// </summary>
        public bool HasRowOrColumn => Row >= 0 || Column >= 0;

        public float ColumnSize { get; set; } = 1;
        public SizeMode ColumnSizeMode { get; set; }
        public float RowSize { get; set; } = 1;
        public SizeMode RowSizeMode { get; set; }

        public UILayoutAlignmentOption? HorizontalOptions { get; set; }
        public UILayoutAlignmentOption? VerticalOptions { get; set; }
        public bool? Scroll { get; set; }
    }
}
