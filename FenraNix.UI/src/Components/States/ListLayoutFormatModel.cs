/*
 * Holds display formatting for a named column: a condition string, colors and font as strings, and
 * an optional alignment.
 */
namespace FenraNix.UI.Components.States
{
    public sealed class ListLayoutFormatModel
    {
        public string ColumnName { get; set; }
        public string Condition { get; set; }
        public string Color { get; set; }
        public string BackgroundColor { get; set; }
        public string Font { get; set; }
        public UIAlignment? Alignment { get; set; }
    }
}
