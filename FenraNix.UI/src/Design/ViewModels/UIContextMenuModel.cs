using System.Collections.Generic;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A context menu (of a group, a list's items, a toolbox or a shortcut).
    /// </summary>
    public class UIContextMenuModel
    {
        public IList<UIMenuItemModel> Items { get; } = new List<UIMenuItemModel>();
    }
}
