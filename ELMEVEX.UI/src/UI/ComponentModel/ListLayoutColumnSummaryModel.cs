/*
 * Holds the summary type for one column summary.
 */
namespace ELMEVEX.UI.ComponentModel
{
    public sealed class ListLayoutColumnSummaryModel
    {
        public ListSummaryType Type { get; set; }
    }
}
