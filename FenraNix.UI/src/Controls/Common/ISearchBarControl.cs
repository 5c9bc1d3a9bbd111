/*
 * Search bar contract: the search text and the control it targets.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface ISearchBarControl : IControl
    {
        string Value { get; set; }
        IControl TargetControl { get; set; }
    }
}
