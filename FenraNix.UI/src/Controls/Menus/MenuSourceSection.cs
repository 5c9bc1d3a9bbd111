using FenraNix.UI.Annotations;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// The items of a menu in one command section (main menu, toolbar, navigation, ...).
    /// </summary>
    public class MenuSourceSection
    {
        public UICommandSection Section { get; }
        public IList<MenuSourceItem> Items { get; }

        public MenuSourceSection(UICommandSection section, IList<MenuSourceItem> items)
        {
            Section = section;
            Items = items ?? new List<MenuSourceItem>();
        }

        public override string ToString() => Section + " (" + Items.Count + ")";
    }
}
