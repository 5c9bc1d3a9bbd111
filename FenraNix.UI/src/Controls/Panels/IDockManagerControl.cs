/*
 * Dock manager that adds panels on top of the page hosting it inherits, with view type, a panel
 * list, the active panel and its change event, and a view lock.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Panels
{
    public interface IDockManagerControl : IDockPagesControl
    {
        event EventHandler ActivePanelChanged;

        DockViewType ViewType { get; set; }
        IList<IDockElement> Panels { get; }
        IDockElement ActivePanel { get; }

        bool ViewLocked { get; set; }

        /// <summary>
        /// IDockElement.Id has no setter, so the id passed here is the only point where this
        /// contract supplies one.
        /// </summary>
        IDockElement CreatePanel(string id);
    }
}
