using FenraNix.UI.Annotations;
using System.Collections.Generic;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// The items of one command section of a menu.
    /// </summary>
    public class UIMenuSectionModel
    {
        public UICommandSection Section { get; }
        public IList<UIMenuItemModel> Items { get; } = new List<UIMenuItemModel>();

        public UIMenuSectionModel(UICommandSection section)
        {
            Section = section;
        }
    }
}
