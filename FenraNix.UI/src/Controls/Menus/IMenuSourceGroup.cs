/*
 * Group exposing its MenuSourceItem entries as a get-only list.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Menus
{
    public interface IMenuSourceGroup
    {
        IList<MenuSourceItem> Items { get; }
    }
}
