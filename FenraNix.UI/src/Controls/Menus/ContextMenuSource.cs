using System.Collections.Generic;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// The items of a context menu.
    /// </summary>
    public class ContextMenuSource : IMenuSourceGroup
    {
        public IList<MenuSourceItem> Items { get; }

        public ContextMenuSource(IList<MenuSourceItem> items)
        {
            Items = items ?? new List<MenuSourceItem>();
        }
    }
}
