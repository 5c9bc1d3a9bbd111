using FenraNix.UI.Annotations;
using TalteZa.Modules.UniversalSearch;

namespace Allaren.Modules.UniversalSearch.UI.ViewModels
{
    /// <summary>
    /// The universal search (<see cref="UniversalSearchVM"/>) as the content of the modeless popup window that
    /// ShowUniversalSearchWindow (Ctrl+`) opens over any view: the search list fills the popup.
    /// </summary>
    public class UniversalSearchPopupWrapper
    {
        [UILayout(0)]
        [UILabel(false)]
        public UniversalSearchVM Search { get; } = new UniversalSearchVM();

        public override string ToString() => Search.ToString();
    }
}
