namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes the styling of a row in a grid.
    /// </summary>
    public class GridRowStyle : IGridRowStyle
    {
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public StyleColor BackColor { get; set; }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        public StyleColor ForeColor { get; set; }

        /// <summary>
        /// Gets or sets the typography.
        /// </summary>
        public StyleFont FontStyle { get; set; }
    }
}
