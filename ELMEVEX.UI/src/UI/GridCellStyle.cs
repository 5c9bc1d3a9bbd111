namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes front-end cell styling information.
    /// </summary>
    public class GridCellStyle : GridRowStyle, IGridCellStyle
    {
        /// <summary>
        /// Gets or sets an icon to display in front of the text.
        /// </summary>
        public object Icon { get; set; }

        /// <summary>
        /// Gets or sets how the text should be horizontally positioned in the cell.
        /// </summary>
        public HorizontalAlignment TextAlign { get; set; }

        /// <summary>
        /// Gets or sets a web link to a web page.
        /// </summary>
        public string Hyperlink { get; set; }

        /// <summary>
        /// Gets or sets whether the row caption (as opposed to regular cell text) should be displayed.
        /// </summary>
        public bool CustomCaption { get; set; }

        /// <summary>
        /// Gets or sets the caption text.
        /// </summary>
        public string Caption { get; set; }
    }
}
