/*
 * Search bar variant that also carries a numeric progress value.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface ISearchBarControlWithProgress : ISearchBarControl
    {
        double Progress { get; set; }
    }
}
