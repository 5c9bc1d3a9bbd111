using System.Linq;
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    internal static class MenuSourceItemExtensions
    {
        /// <summary>
        /// A visible item; a group only when one of its items is visible.
        /// </summary>
        public static bool GetIsVisible(this MenuSourceItem item)
        {
            if (item == null || !item.IsVisible)
                return false;

            return item is not MenuSourceGroup group || group.Items.Any(GetIsVisible);
        }
    }
}
