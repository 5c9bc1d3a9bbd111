using System.Collections.Generic;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// The menu of a window, by command sections.
    /// </summary>
    public class UIMenuModel
    {
        public IList<UIMenuSectionModel> Sections { get; } = new List<UIMenuSectionModel>();
    }
}
