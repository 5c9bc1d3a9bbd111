/*
 * Crumb bar with a get-only item list; items are made by CreateItem.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Navigations
{
    public interface ICrumbBarControl : IVisualControl
    {
        IList<ICrumbBarItem> Items { get; }

        ICrumbBarItem CreateItem();
    }
}
