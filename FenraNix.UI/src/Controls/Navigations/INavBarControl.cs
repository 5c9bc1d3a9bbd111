/*
 * Navigation bar of groups that hold items, each made by its own Create method, with a settable
 * ActiveItem and a find panel switch.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Navigations
{
    public interface INavBarControl : IVisualControl
    {
        bool FindPanelVisible { get; set; }
        IList<INavBarGroup> Groups { get; }
        INavBarItem ActiveItem { get; set; }

        INavBarGroup CreateGroup();
        INavBarItem CreateItem();
    }
}
